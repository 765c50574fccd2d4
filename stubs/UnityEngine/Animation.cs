// Stand-in for the Unity engine's animation types: clips, states and parameters are kept, nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1
    }



    public sealed class AnimationClip : Object
    {
        public float length;
    }


    public sealed class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public int layer;
        public float speed = 1f;
        public float time;
        public bool enabled;

        public float length
        {
            get { return clip == null ? 0 : clip.length; }
        }
    }


    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;

        public AnimationClip clip;
        public bool playAutomatically = true;
        public AnimationCullingType cullingType;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            // This stays true until Stop is called, because state time never advances here, so
            // unlike Unity a clip that does not loop never ends on its own.
            get { return playing != null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public void RemoveClip(string clipName)
        {
            states.RemoveAll(s => s.name == clipName);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        public bool Play()
        {
            return clip != null ? Play(clip.name) : states.Count > 0 && Play(states[0].name);
        }

        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null && clip != null && clip.name == animation)
            {
                s = new AnimationState { clip = clip, name = animation };
                states.Add(s);
            }
            if (s == null)
            {
                return false;
            }
            s.enabled = true;
            s.time = 0;
            playing = s;
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            // fadeLength is ignored and the switch happens at once, whereas Unity blends the two
            // animations over that many seconds.
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
            }
            playing = null;
        }

        public void Stop(string name)
        {
            if (playing != null && playing.name == name)
            {
                Stop();
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }


    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time;

        public bool IsName(string name)
        {
            return stateName == name || (stateName != null && stateName.EndsWith("." + name));
        }
    }


    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float stateStart;

        public float speed = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // layer and normalizedTime are ignored, so the state always starts at the current game
            // time, unlike Unity, which can start it part-way through.
            state = stateName;
            stateStart = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = state, time = (Time.time - stateStart) * speed };
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }
    }
}
