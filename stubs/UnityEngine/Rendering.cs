// Plain stand-in for Unity's rendering holders (renderers, materials, sprites, textures, particles, camera); not Unity's code. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped here. Unity's Texture2D keeps them as width and height and
        /// allocates pixel data.
        /// </summary>
        public Texture2D(int width, int height) { }
    }
    public class Sprite : Object { }

    /// <summary>Keeps property values; HasFloat is true only for the float names it was made with (its shader's).</summary>
    public class Material : Object
    {
        HashSet<string> declared;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(params string[] floatNames) { declared = new HashSet<string>(floatNames); }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            declared = new HashSet<string>(source.declared);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get => textures.GetValueOrDefault("_MainTex"); set => SetTexture("_MainTex", value); }
        public bool HasFloat(string name) => declared.Contains(name);
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTexture(string name, Texture value) => textures[name] = value;

        internal override Object CloneAsset() => new Material(this);
    }

    /// <summary>As in Unity, reading material(s) first gives the renderer its own copies of the
    /// shared materials, so one clone's changes stay its own.</summary>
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
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float widthMultiplier { get; set; } = 1;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class ParticleSystemRenderer : Renderer { }

    /// <summary>Keeps its modules' values, and a particle array that GetParticles/SetParticles read and write.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        Color startColor = Color.white;
        /// <summary>
        /// The rate is only stored. Nothing emits or simulates, so the particle array holds only
        /// what SetParticles gave it, while a playing Unity system emits at this rate.
        /// </summary>
        float rateOverTime = 10;
        Particle[] particles = new Particle[0];

        public MainModule main => new MainModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) => this.particles = particles[..Math.Clamp(size, 0, particles.Length)];

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value.color; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct MinMaxGradient
        {
            public Color color;
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient { color = color };
        }

        public struct Particle
        {
            public Vector3 velocity { get; set; }
            public Vector3 rotation3D { get; set; }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active scene object.</summary>
        public static Camera main => Host.cameras.Find(c => c.on && !c.destroyed && c.go.IsScene && c.go.activeInHierarchy);
    }
}
