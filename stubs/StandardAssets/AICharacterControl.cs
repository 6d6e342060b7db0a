// Stand-in for Unity's Standard Assets AI character (UnityStandardAssets.Characters.ThirdPerson):
// while enabled, AICharacterControl sends the object's NavMeshAgent to its target. Not the asset.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (target != null && agent && agent.enabled)
            {
                agent.SetDestination(target.position);
            }
        }

        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }

    public class ThirdPersonCharacter : MonoBehaviour
    {
    }
}
