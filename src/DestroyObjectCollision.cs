/*
 * Destroys an object named Van that enters this trigger, then disables its own collider so it acts
 * once.
 */
using UnityEngine;

public class DestroyObjectCollision : MonoBehaviour {

    void Start () {
        
    }

    void OnTriggerEnter(Collider col) {

        if (col.gameObject.name == "Van") {
            Destroy(col.gameObject);
            this.gameObject.GetComponent<Collider>().enabled = false;
        }
        
    }

}
