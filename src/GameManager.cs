using UnityEngine;
using System.Collections;
using Invector.CharacterController;

/// <summary>
/// The level's hub: its players, guide arrows, kill and wreck counts, and the delayed level
/// complete and failed flows that end in the UIController's panels.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum LevelType
    {
        MelleCombat,
        ThirdPersonShooter
    }

    public LevelType levelType;

    public GameObject player;

    public GameObject player_Cam;

    public GameObject IntensePlayer;

    public LookAt arrow;

    public LookAt2D arrow2D;

    public int enemiesDefeated;

    public int levelEnemies;

    public int carsDestroyed;

    public int levelCars;

    public void EnemyKilled()
    {
        enemiesDefeated++;
    }

    public void CarDestroyed()
    {
        carsDestroyed++;
    }

    public void CallLevelComplete(float time)
    {
        StartCoroutine("LevelComplete", time);
    }

    IEnumerator LevelComplete(float time)
    {
        yield return new WaitForSeconds(time);
        GameObject.Find("UIController").GetComponent<UIController>().LevelComplete();
    }

    IEnumerator LevelFailed(float time)
    {
        yield return new WaitForSeconds(time);
        GameObject.Find("UIController").GetComponent<UIController>().LevelFailed();
    }

    /// <summary>
    /// Puts the shooter player where the melee player stands, facing the same way.
    /// </summary>
    public void IntenseActive()
    {
        IntensePlayer.transform.position = player.transform.position;
        IntensePlayer.transform.rotation = player.transform.rotation;
    }

    /// <summary>
    /// 0 locks the player's moving, any other value frees it.
    /// </summary>
    public void PlayerMovment(int move)
    {
        player.GetComponent<vTopDownController>().LockMovement = move == 0;
    }

    public void PlayerLook(bool look)
    {
        player.GetComponent<vTopDownController>().LockRotation = !look;
    }
}
