// Stand-in for Unity's Animator: a state tracker. The default state is "Idle" (the host may name
// another); SetTrigger(x) or Play(x) enters state x for a set length, then the state returns to the
// default. A bool the host ties to a state holds that state while it is true. Parameters and layer
// weights are stored and read back. The events the host sets for a state are sent to the object, as
// a clip's animation events are.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>How long a state lasts before it returns to Idle, unless the host sets a length for it.</summary>
        public static float DefaultStateLength = 2f;
        public readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        /// <summary>The state the animator rests in and returns to.</summary>
        public string restingState = "Idle";
        /// <summary>Bools that hold a state while true (bool name to state), as the host's controller has them.</summary>
        public readonly Dictionary<string, string> boolStates = new Dictionary<string, string>();
        /// <summary>A state's animation events: the time into the state and the method sent to this object then.</summary>
        public readonly List<(string state, float time, string method)> events = new List<(string, float, string)>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> weights = new Dictionary<int, float>();
        string state;
        float enteredAt;

        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }

        float Length(string s) => stateLengths.TryGetValue(s, out float l) ? l : DefaultStateLength;

        /// <summary>The state now: a state that has run its length has returned to Idle.</summary>
        public string State
        {
            get
            {
                state ??= restingState;
                if (state != restingState && !Held(state) && speed > 0 && Time.time - enteredAt >= Length(state) / speed) Enter(restingState);
                return state;
            }
        }

        bool Held(string s) => boolStates.Any(b => b.Value == s && GetBool(b.Key));

        void Enter(string s)
        {
            state = s;
            float entered = enteredAt = Time.time;
            foreach (var e in events.Where(e => e.state == s))
                Engine.After(e.time / speed, () => { if (isActiveAndEnabled && State == s && enteredAt == entered) gameObject.SendMessage(e.method); });
        }

        public void SetTrigger(string name) => Enter(name);
        public void ResetTrigger(string name) { }
        public void Play(string name) => Enter(name);
        public void Play(string name, int layer) => Enter(name);
        public void Play(string name, int layer, float normalizedTime) => Enter(name);
        public void CrossFade(string name, float duration) => Enter(name);
        public void Rebind() => Enter(restingState);

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (boolStates.TryGetValue(name, out string held)) Enter(value ? held : restingState);
        }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
        public float GetLayerWeight(int layer) => weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            string s = State;
            float length = Length(s);
            return new AnimatorStateInfo(s, length, length > 0 ? (Time.time - enteredAt) * speed / length : 0, s == restingState || Held(s));
        }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer) => new AnimatorTransitionInfo();
        public bool IsInTransition(int layer) => false;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public float length { get; }
        public float normalizedTime { get; }
        public bool loop { get; }
        public AnimatorStateInfo(string state, float length, float normalizedTime, bool loop) { this.state = state; this.length = length; this.normalizedTime = normalizedTime; this.loop = loop; }
        public bool IsName(string name) => state == name || name.EndsWith("." + state);
        public int shortNameHash => state.GetHashCode();
    }

    public struct AnimatorTransitionInfo
    {
        public bool anyState => false;
        public bool IsName(string name) => false;
    }

    public class RuntimeAnimatorController : Object { }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
}

namespace UnityEngine.Animations
{
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
