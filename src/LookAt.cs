/*
 * Turns this object each frame to face the current entry of an ordered target list. It steps
 * forward or back through the list, hides itself on null entries and can also hide past the end.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{

    public GameObject currentTarget;
    public GameObject[] targets;
    public int currentTargetNumber;
    public bool useArrow;
    public bool disableIfTargetsEnded = true;

    void Start() {
        if (targets.Length > 0)
        {
            currentTarget = targets[0];
        }
    }

    void Update () {
        
        // Needs currentTarget to be set; Start sets it only when targets is non-empty.
        transform.LookAt(currentTarget.transform.position);
        
    }


    public void IncrementTarget()
    {
        // With three targets, index 0 or 1 steps forward; at index 2 the index stays put, and the
        // object is deactivated if disableIfTargetsEnded is set.
        if (currentTargetNumber < targets.Length - 1) {
            currentTargetNumber++;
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
            // A null slot hides the object, and useArrow shows it again once a real target is
            // reached.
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

        // n is used directly as an index, so it must lie within targets.
        currentTargetNumber = n;

        currentTarget = targets[currentTargetNumber];

    }

}
