/*
 * Keeps this object facing the current target from an ordered list, like LookAt, but turns only
 * around the vertical axis. Target stepping, hiding on null entries and end-of-list handling work
 * the same way.
 */
using UnityEngine;

public class LookAt2D : MonoBehaviour
{

    public GameObject currentTarget;
    public GameObject[] targets;
    public int currentTargetNumber;
    public bool disableIfTargetsEnded = true;
    public bool useArrow = true;

    void Start() {
        if (targets.Length > 0)
        {
            currentTarget = targets[0];
        }
    }

    void Update () {
        // The aim point takes this object's own height, so the object turns only horizontally and
        // never tilts toward targets above or below it.
        transform.LookAt(new Vector3(currentTarget.transform.position.x, transform.position.y, currentTarget.transform.position.z));
    }


    public void IncrementTarget()
    {
        if (currentTargetNumber < targets.Length - 1) {
            currentTargetNumber++;
            // A null slot hides the object, and useArrow, on by default here, shows it again when
            // a real target is reached.
            if (targets[currentTargetNumber] == null) {
                this.gameObject.SetActive(false);
            } else if (useArrow) {
                this.gameObject.SetActive(true);
            }
            currentTarget = targets[currentTargetNumber];
        } else if (currentTargetNumber == targets.Length - 1 && disableIfTargetsEnded) {
            this.gameObject.SetActive(false);
        }
    }

    public void DecrementTarget()
    {
        if (currentTargetNumber > 0)
        {
            currentTargetNumber--;
            if (targets[currentTargetNumber] == null) {
                this.gameObject.SetActive(false);
            } else if (useArrow) {
                this.gameObject.SetActive(true);
            }
            currentTarget = targets[currentTargetNumber];
        }

    }

    public void SetCurrentTarget(GameObject g)
    {
        currentTarget = g;
    }

    public void SetCurrentTargetNumber(int n) {

        currentTargetNumber = n;

        currentTarget = targets[currentTargetNumber];

    }

}
