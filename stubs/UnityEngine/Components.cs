// Stand-in for the Unity engine (Animator, Animation, audio, Light, SpriteRenderer): plain state that
// the game sets and the host reads; nothing is drawn or heard. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<int, string> states = new Dictionary<int, string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();

        public bool applyRootMotion;

        /// <summary>Layer -1 means the base layer.</summary>
        public void Play(string stateName, int layer = -1)
        {
            states[layer < 0 ? 0 : layer] = stateName;
        }

        public void CrossFade(string stateName, float transitionDuration, int layer = -1)
        {
            Play(stateName, layer);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state;
            states.TryGetValue(layerIndex, out state);
            return new AnimatorStateInfo(state);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        /// <summary>A trigger is kept as a bool, so GetBool reports it.</summary>
        public void SetTrigger(string name)
        {
            // A trigger set here stays true until SetBool clears it, whereas in Unity a transition
            // that uses a trigger resets it.
            bools[name] = true;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        internal override Component Copy()
        {
            var copy = (Animator)base.Copy();
            copy.states = new Dictionary<int, string>(states);
            copy.bools = new Dictionary<string, bool>(bools);
            copy.ints = new Dictionary<string, int>(ints);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            // Only the exact state name matches here, whereas Unity's IsName also accepts the
            // layer-qualified name.
            return state == name;
        }
    }

    public class Animation : Behaviour
    {
        public string playing;

        public bool Play(string animation)
        {
            playing = animation;
            // Always reports success here, whereas Unity's Animation.Play returns false when the
            // named clip cannot be played.
            return true;
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        float playingUntil = -1f;

        /// <summary>Every clip played, in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying
        {
            get { return Time.time < playingUntil; }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.Log("PlayOneShot was called with a null AudioClip.");
                return;
            }
            played.Add(clip);
            playingUntil = Time.time + clip.length;
        }

        internal override Component Copy()
        {
            var copy = (AudioSource)base.Copy();
            copy.played = new List<AudioClip>();
            return copy;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Light : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
