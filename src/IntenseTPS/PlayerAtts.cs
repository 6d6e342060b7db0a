using UnityEngine;

namespace IntenseTPS
{
    /// <summary>
    /// The shooter player's attributes that PlayerPhysics reads.
    /// </summary>
    public class PlayerAtts : MonoBehaviour
    {
        public JumpProps jumpProps = new JumpProps();

        [System.Serializable]
        public class JumpProps
        {
            public float airControlForce;
            public float airDownForce;
        }
    }
}
