// Plain stand-in for Unity's rendering holders (renderers, materials, sprites, textures, particles, camera); not Unity's code. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; } = 1;
        public int height { get; } = 1;
    }

    public class Sprite : Object { }

    /// <summary>Holds property values; HasFloat is true only for the float names it was made with
    /// (the shader's properties).</summary>
    public class Material : Object
    {
        HashSet<string> declared = new HashSet<string>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(params string[] floatNames)
        {
            foreach (string n in floatNames) { declared.Add(n); floats[n] = 0; }
        }

        public Material(Material source)
        {
            name = source.name;
            declared = new HashSet<string>(source.declared);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            color = source.color;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public bool HasFloat(string name) => declared.Contains(name);
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void SetTexture(string name, Texture value) => textures[name] = value;

        internal override Object CloneAsset() => new Material(this);
    }

    /// <summary>Like Unity, reading material/materials first gives this renderer its own copies of
    /// the shared materials (so one clone's changes stay its own).</summary>
    public class Renderer : Component
    {
        Material[] shared = { new Material { name = "Default-Material" } };
        bool own;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        void Own()
        {
            if (own) return;
            own = true;
            for (int i = 0; i < shared.Length; i++)
                if (shared[i] is not null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
        }

        public Material material
        {
            get { Own(); return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; own = true; }
        }
        public Material[] materials
        {
            get { Own(); return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); own = true; }
        }
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set => shared = new[] { value }; }

        internal override void CopyFrom(Component source, IDictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            own = false;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float widthMultiplier { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, Math.Max(0, value));
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Holds its modules' values and a particle array that GetParticles/SetParticles read and write.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        float rateOverTime = 10;
        Particle[] particles = new Particle[0];

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public int particleCount => particles.Length;

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            this.particles = new Particle[Math.Max(0, Math.Min(size, particles.Length))];
            Array.Copy(particles, this.particles, this.particles.Length);
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value.color; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Vector3 rotation3D { get; set; }
            public float remainingLifetime { get; set; }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        /// <summary>The first enabled camera on an active scene object.</summary>
        public static Camera main => Host.cameras.Find(c => c.on && !c.destroyed && c.go.IsScene && c.go.activeInHierarchy);
    }
}
