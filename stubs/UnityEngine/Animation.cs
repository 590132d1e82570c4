// Stand-in for the Unity engine (not Unity's code): an animator that holds its parameters and
// plays the states of its controller, whose data the example gives as the asset would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>
    /// A controller's data: its states, the first being where the animator rests; for each state
    /// the bool parameter that moves to it when true, its clip's length (0 loops) and the
    /// children it shows while it plays.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<(string name, string whenTrue, float length, string[] shows)> states = new List<(string, string, float, string[])>();

        public RuntimeAnimatorController State(string name, string whenTrue = null, float length = 0, params string[] shows)
        {
            states.Add((name, whenTrue, length, shows));
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name)
        {
            return name == state;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        int state = -1;
        float played;

        public string currentState
        {
            get { return state < 0 ? null : runtimeAnimatorController.states[state].name; }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>
        /// A state the controller doesn't hold is ignored.
        /// </summary>
        public void Play(string stateName)
        {
            int found = runtimeAnimatorController == null ? -1 : runtimeAnimatorController.states.FindIndex(s => s.name == stateName);
            if (found >= 0)
            {
                Enter(found);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = currentState };
        }

        /// <summary>
        /// A clip plays to its end and returns to the first state; a looping state follows the
        /// first bool that is true, or the first state when none is.
        /// </summary>
        internal override void Tick(float deltaTime)
        {
            var states = runtimeAnimatorController?.states;
            if (states == null || !enabled)
            {
                return;
            }
            played += deltaTime;
            if (state >= 0 && states[state].length > 0)
            {
                if (played < states[state].length)
                {
                    return;
                }
                Enter(0);
            }
            int next = states.FindIndex(s => s.whenTrue != null && GetBool(s.whenTrue));
            if (Math.Max(next, 0) != state)
            {
                Enter(Math.Max(next, 0));
            }
        }

        void Enter(int next)
        {
            Show(state, false);
            state = next;
            played = 0;
            Show(state, true);
        }

        void Show(int shown, bool active)
        {
            foreach (string child in shown < 0 ? new string[0] : runtimeAnimatorController.states[shown].shows)
            {
                transform.Find(child)?.gameObject.SetActive(active);
            }
        }
    }
}
