// Stand-in for the Invector third-person/top-down character controller: only the members the game
// calls. Each action's Start/End sets that action's bool on the object's Animator. Not Invector.
using UnityEngine;

namespace Invector
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        /// <summary>The motor's own time scale; 0 freezes the character.</summary>
        public float timeScale = 1f;
    }
}

namespace Invector.CharacterController
{
    public class vTopDownController : vThirdPersonMotor
    {
        public bool crouch;
        public float currentHealth = 100f;
        public bool receiveLeftStickInput = true;
        public bool LockMovement;
        public bool LockRotation;

        /// <summary>True while walking, false while running.</summary>
        public bool walking;

        public void WalkRun()
        {
            walking = !walking;
        }

        void SetAction(string action, bool on)
        {
            GetComponent<Animator>().SetBool(action, on);
        }

        public void SetFiringStart() { SetAction("Firing", true); }
        public void SetFiringStop() { SetAction("Firing", false); }
        public void SetKnockoutStart() { SetAction("Knockout", true); }
        public void SetKnockoutEnd() { SetAction("Knockout", false); }
        public void KnockOutBack1AnimationStart() { SetAction("KnockOutBack1", true); }
        public void KnockOutBack1AnimationEnd() { SetAction("KnockOutBack1", false); }
        public void SetKnockoutFront1Start() { SetAction("KnockoutFront1", true); }
        public void SetKnockoutFront1End() { SetAction("KnockoutFront1", false); }
        public void KnockOutFront2AnimationStart() { SetAction("KnockOutFront2", true); }
        public void KnockOutFront2AnimationEnd() { SetAction("KnockOutFront2", false); }
        public void KnockOutFront3AnimationStart() { SetAction("KnockOutFront3", true); }
        public void KnockOutFront3AnimationEnd() { SetAction("KnockOutFront3", false); }
        public void SetCounterKnockoutStart() { SetAction("CounterKnockout", true); }
        public void SetCounterKnockoutEnd() { SetAction("CounterKnockout", false); }
        public void SetCounterKnockout2Start() { SetAction("CounterKnockout2", true); }
        public void SetCounterKnockout2End() { SetAction("CounterKnockout2", false); }
        public void SetTauntStart() { SetAction("Taunt", true); }
        public void SetTauntEnd() { SetAction("Taunt", false); }
        public void SetMelee1Start() { SetAction("Melee1", true); }
        public void SetMelee1End() { SetAction("Melee1", false); }
        public void SetMelee2Start() { SetAction("Melee2", true); }
        public void SetMelee2End() { SetAction("Melee2", false); }
        public void SetMelee3Start() { SetAction("Melee3", true); }
        public void SetMelee3End() { SetAction("Melee3", false); }
    }
}
