// A stand-in for the Unity engine, not Unity: cameras, the screen, renderers, materials, the
// animator's parameters, sound sources and particles keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// Any enabled camera serves here, whereas Unity's Camera.main considers only cameras
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Host.Find<Camera>().FirstOrDefault(c => c.enabled);

        public Ray ScreenPointToRay(Vector3 position) =>
            ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));

        public Ray ViewportPointToRay(Vector3 position)
        {
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((2f * position.x - 1f) * tanHalf * aspect, (2f * position.y - 1f) * tanHalf, 1f);
            // The ray starts at the camera's position, whereas Unity's perspective rays start on
            // the near clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width, height;
        public static bool fullScreen;
        public static Resolution currentResolution;

        internal static void Reset()
        {
            width = 1280; height = 720; fullScreen = false;
            currentResolution = new Resolution { width = 1920, height = 1080 };
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material instance;

        // A unit cube under the transform.
        public Bounds bounds => BoxCollider.WorldBox(transform, Vector3.zero, Vector3.one);

        // The renderer's own copy of its shared material, made on first use.
        public Material material => instance ??= sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        [NonSerialized] readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out var w) ? w : 0f;
    }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // Only the shaders that the host added exist.
        public static Shader Find(string name) => Host.shaders.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public sealed class Material : Object
    {
        public Shader shader;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) : this(source.shader) { name = source.name; floats = new Dictionary<int, float>(source.floats); }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var v) ? v : 0f;
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        // A fixed hash (FNV-1a), the same in every run.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }

        /// <summary>
        /// Any id is stored and read here without a warning, whereas Unity warns about a parameter
        /// that its controller lacks.
        /// </summary>
        public void SetBool(int id, bool value) => bools[id] = value;
        public bool GetBool(int id) => bools.TryGetValue(id, out var b) && b;
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out var f) ? f : 0f;

        // The damped form eases the parameter toward value, covering deltaTime / dampTime of the gap.
        public void SetFloat(int id, float value, float dampTime, float deltaTime) =>
            floats[id] = dampTime <= 0f ? value : Mathf.Lerp(GetFloat(id), value, deltaTime / dampTime);
    }

    public sealed class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time, pitch = 1f, volume = 1f;
        public bool isPlaying;

        // Each Play is kept by the host in Host.played.
        public void Play() { isPlaying = true; Host.played.Add(this); }
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;

        // A playing clip moves on in real time times its pitch and stops at its end.
        internal void Advance(float dt)
        {
            if (!isPlaying || !clip) return;
            time += dt * pitch;
            if (time >= clip.length) { isPlaying = false; time = 0f; }
        }
    }

    public sealed class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public int particleCount;

        public MainModule main => new MainModule(this);
        /// <summary>
        /// Particles are only counted here and never age or die, so the count only grows, unlike
        /// Unity's.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public sealed class Canvas : Behaviour { }
}
