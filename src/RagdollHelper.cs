using UnityEngine;

/// <summary>
/// Switches a body between animated and physical.
/// </summary>
public class RagdollHelper : MonoBehaviour
{
    bool isRagdolled;

    /// <summary>
    /// True turns the Animator off and every rigidbody of the body physical; false reverses it.
    /// </summary>
    public bool ragdolled
    {
        get { return isRagdolled; }
        set
        {
            isRagdolled = value;
            if (GetComponent<Animator>())
            {
                GetComponent<Animator>().enabled = !value;
            }
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            {
                body.isKinematic = !value;
            }
        }
    }
}
