/*
 * Each LateUpdate, after the frame's Updates, places this object at the target's position plus
 * offset, by default 7.5 units above.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);

        // Update is called once per frame
        public void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
