/*
 * Keeps a single pause-and-exit handler alive across scene loads: the first instance persists and
 * later copies destroy themselves. Pressing Escape while the panel is closed calls Exit, which
 * runs the exit panel tween, sets Time.timeScale and the player's vTopDownController time scale to
 * 0, and requests an interstitial ad. exitclose runs the tween again and sets both scales back to
 * 1. Quit closes the application.
 */
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;

public class exit : MonoBehaviour
{
    public GameObject ExitPanel;
    public bool exitcall;
GameManager gm;

public GameObject Player;
public static GameObject instanc;
   void Start()
    {
      if (instanc == null)
        {
            DontDestroyOnLoad(gameObject);
            instanc = gameObject;
        }
        else
        {
            // Destroy is deferred to the end of the frame, so a duplicate still runs the rest of
            // Start.
            Destroy(gameObject);
        }
        if (GameObject.FindGameObjectsWithTag("Player") != null)
        {
            // Player stays null if none is found; Exit and exitclose search again later.
            Player = GameObject.FindGameObjectWithTag("Player");
           
        }

          

    }
    
    void Update()
    {
        // exitcall stops repeated Escape presses while the panel is open.
        if (Input.GetKeyDown(KeyCode.Escape) && !exitcall)
        {
            Exit();
        }

      
       
    }

   public void Exit()
    {
        ExitPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        exitcall = true;
        Time.timeScale = 0;
        if (Player != null)
        {

            if (Player.GetComponent<vTopDownController>())
            {
                Player.GetComponent<vTopDownController>().timeScale = 0;
            }
        }
        else
        {
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                Player = GameObject.FindGameObjectWithTag("Player");
                if (Player.GetComponent<vTopDownController>())
                {
                    Player.GetComponent<vTopDownController>().timeScale = 0;
                }

            }

         
        }
        ConsoliAds.Instance.ShowInterstitial(7);

    }
    public void exitclose()
    {
        exitcall = false;
        ExitPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        // Time is restored to 1, not to any scale in effect before Exit.
        Time.timeScale = 1;
        if (Player != null)
        {
            if (Player.GetComponent<vTopDownController>())
            {
                Player.GetComponent<vTopDownController>().timeScale = 1;
            }
        }
        else
        {
            if (GameObject.FindGameObjectWithTag("Player"))
            {
                Player = GameObject.FindGameObjectWithTag("Player");
                if (Player.GetComponent<vTopDownController>())
                {
                    Player.GetComponent<vTopDownController>().timeScale = 1;
                }

            }


        }


    }

    public void Quit()
    {
        Application.Quit();
    }


}
