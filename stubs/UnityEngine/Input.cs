// Stand-in for Unity's Input: the host presses, moves and lifts fingers and keys; a single touch
// also drives the mouse, as on a phone.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        class Finger { public Vector2 position, last; public bool down, wasDown; public int tapCount = 1; }
        static readonly SortedDictionary<int, Finger> fingers = new SortedDictionary<int, Finger>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysThisFrame = new HashSet<KeyCode>();
        static Touch[] frameTouches = new Touch[0];
        static float lastTapTime = float.NegativeInfinity;
        static Vector2 lastTapPosition;
        static int lastTapCount;

        /// <summary>The host puts finger <paramref name="id"/> down at, or moves it to, a screen point.</summary>
        public static void SetTouch(int id, Vector2 position)
        {
            if (!fingers.TryGetValue(id, out Finger f))
            {
                // A touch that comes down soon after another lifted near it counts on from its taps.
                bool again = Time.unscaledTime - lastTapTime < 0.5f && (position - lastTapPosition).magnitude < 50;
                fingers[id] = f = new Finger { last = position, tapCount = again ? lastTapCount + 1 : 1 };
            }
            f.position = position;
            f.down = true;
        }

        /// <summary>The host lifts finger <paramref name="id"/>.</summary>
        public static void Lift(int id) { if (fingers.TryGetValue(id, out Finger f)) f.down = false; }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysPressed.Add(key);

        internal static void Clear() { fingers.Clear(); keysPressed.Clear(); keysDown.Clear(); keysThisFrame.Clear(); frameTouches = new Touch[0]; lastTapTime = float.NegativeInfinity; }

        internal static void BeginFrame()
        {
            keysThisFrame.Clear();
            keysThisFrame.UnionWith(keysPressed);
            keysPressed.Clear();
            var list = new List<Touch>();
            foreach (var pair in fingers)
            {
                Finger f = pair.Value;
                if (!f.down && !f.wasDown) continue;
                TouchPhase phase = !f.wasDown ? TouchPhase.Began : !f.down ? TouchPhase.Ended : f.position != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
                list.Add(new Touch
                {
                    fingerId = pair.Key, position = f.position, phase = phase, tapCount = f.tapCount,
                    deltaPosition = phase == TouchPhase.Began ? Vector2.zero : f.position - f.last, deltaTime = Time.deltaTime,
                });
            }
            frameTouches = list.ToArray();
        }

        internal static void EndFrame()
        {
            foreach (var pair in fingers.ToArray())
            {
                pair.Value.wasDown = pair.Value.down;
                pair.Value.last = pair.Value.position;
                if (pair.Value.down) continue;
                (lastTapTime, lastTapPosition, lastTapCount) = (Time.unscaledTime, pair.Value.position, pair.Value.tapCount);
                fingers.Remove(pair.Key);
            }
        }

        public static int touchCount => frameTouches.Length;
        public static Touch[] touches => frameTouches.ToArray();
        public static Touch GetTouch(int index) => frameTouches[index];
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool mousePresent => false;

        static Touch? Mouse => frameTouches.Length > 0 ? frameTouches[0] : (Touch?)null;
        public static Vector3 mousePosition => fingers.Count > 0 ? (Vector3)fingers.First().Value.position : Mouse?.position ?? Vector2.zero;
        public static bool GetMouseButtonDown(int button) => button == 0 && Mouse?.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && Mouse?.phase == TouchPhase.Ended;
        public static bool GetMouseButton(int button) => button == 0 && Mouse.HasValue && Mouse.Value.phase != TouchPhase.Ended && Mouse.Value.phase != TouchPhase.Canceled;
        public static bool GetKeyDown(KeyCode key) => keysThisFrame.Contains(key);
        /// <summary>
        /// An unknown name gives KeyCode.None and so false here, while Unity throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) => GetKeyDown(Key(name));
        /// <summary>
        /// This is always false here, while Unity reports true in the frame a key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        /// <summary>
        /// Like GetKeyDown, this is true only in the frame after PressKey, whereas Unity's GetKey
        /// stays true every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysThisFrame.Contains(key);
        public static bool anyKeyDown => keysThisFrame.Count > 0 || GetMouseButtonDown(0);
        /// <summary>
        /// Every axis reads 0 here, whereas Unity returns the axis value from its input settings.
        /// </summary>
        public static float GetAxis(string axis) => 0;

        /// <summary>A key by Unity's name for it: "a", "space", "escape", "=", "-".</summary>
        public static KeyCode Key(string name) =>
            name == "=" ? KeyCode.Equals : name == "-" ? KeyCode.Minus : System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None, Space, Escape, Return, Backspace, Tab, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Equals, Minus
    }
}
