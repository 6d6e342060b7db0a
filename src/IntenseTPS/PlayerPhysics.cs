/*
 * Adds airborne forces to a rigidbody on each physics step, scaled by the player's jump
 * properties; callers switch the two flags and set MoveDir before the step runs.
 */
using UnityEngine;

namespace IntenseTPS
{
    public class PlayerPhysics
    {
        Rigidbody rb;
        PlayerAtts player;
        public PlayerPhysics(Rigidbody _rb, PlayerAtts _player)
        {
            AddJumpControlForce = false;
			rb = _rb;
            player = _player;
        }
		public bool AddJumpControlForce { get; set; }
		public bool AddJumpDownForce { get; set; }
		public Vector3 MoveDir { get; set; }

        public void FixedUpdate()
        {
            if (AddJumpControlForce)
            {
                rb.AddForce(MoveDir * player.jumpProps.airControlForce);
            }
            if (AddJumpDownForce)
            {
                // This is an impulse, so it is applied again on every fixed step for as long as
                // the flag stays true.
                rb.AddForce(Vector3.down * player.jumpProps.airDownForce,ForceMode.Impulse);
            }
		}
    }
}
