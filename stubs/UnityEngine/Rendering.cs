// Stand-in for Unity's renderers, materials and particle systems: they hold what the scripts set;
// nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only the texture, color and shader are copied, so offset and scale keep their defaults,
        /// whereas Unity's copy takes every property of the source.
        /// </summary>
        public Material(Material source) { mainTexture = source.mainTexture; color = source.color; shader = source.shader; }
        /// <summary>
        /// The name is ignored: SetColor always sets color, SetTexture always sets mainTexture, and
        /// SetFloat keeps nothing, whereas Unity sets the named shader property.
        /// </summary>
        public void SetColor(string name, Color c) => color = c;
        public void SetTexture(string name, Texture t) => mainTexture = t;
        public void SetFloat(string name, float v) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// A name that matches no shader still gives a new Shader here, whereas Unity gives null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Renderer : Component
    {
        Material[] shared;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material[] materials { get => shared ??= new[] { new Material((Shader)null) }; set => shared = value; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        /// <summary>
        /// material and sharedMaterial give the same object here, whereas Unity's material getter
        /// gives this renderer its own copy on first use.
        /// </summary>
        public Material material { get => materials[0]; set => materials = new[] { value }; }
        public Material sharedMaterial { get => material; set => material = value; }
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), 1)));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] p) { points = p.Take(points.Length).Concat(points.Skip(p.Length)).ToArray(); }
        public void SetVertexCount(int count) => positionCount = count;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public int emitted;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        public int particleCount => playing ? emitted : 0;
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        internal float rate = 10, speed = 5, lifetime = 5, size = 1;
        internal bool loopValue = true, emissionOn = true;
        internal Color color = Color.white;

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>().Where(p => p != this)) p.playing = true;
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        /// <summary>
        /// behavior is ignored, so StopEmittingAndClear leaves emitted as it is, unlike Unity,
        /// which also clears the particles.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior)
        {
            playing = false;
            if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>().Where(p => p != this)) p.playing = false;
        }
        public void Pause() => playing = false;
        public void Clear() => emitted = 0;
        public void Emit(int count) => emitted += count;

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            readonly ParticleSystem p;
            internal MainModule(ParticleSystem p) { this.p = p; }
            public MinMaxCurve startSpeed { get => p.speed; set => p.speed = value.constantMax; }
            public MinMaxCurve startLifetime { get => p.lifetime; set => p.lifetime = value.constantMax; }
            public MinMaxCurve startSize { get => p.size; set => p.size = value.constantMax; }
            public MinMaxGradient startColor { get => p.color; set => p.color = value.color; }
            public bool loop { get => p.loopValue; set => p.loopValue = value; }
            public float duration => 5;
            public float simulationSpeed { get; set; }
            public MinMaxCurve gravityModifier { get; set; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem p;
            internal EmissionModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get => p.emissionOn; set => p.emissionOn = value; }
            public MinMaxCurve rate { get => p.rate; set => p.rate = value.constantMax; }
            public MinMaxCurve rateOverTime { get => p.rate; set => p.rate = value.constantMax; }
        }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
}
