// Stand-in for Unity's state-only components and assets: audio, renderers, particles, camera, legacy
// Animation, sprites and textures; and the Animator, whose clips fire their animation events by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AudioClip : Object { public float length = 1; }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas Unity clears it when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        /// <summary>
        /// Does nothing here, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void Stop() => isPlaying = false;
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public partial class Texture2D : Object
    {
        public int width, height;
        public TextureFormat format;
        public byte[] imageBytes;
        /// <summary>
        /// The mipmap flag is ignored here and no pixel data is allocated, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }
    }

    public partial class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public partial class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material[] materials = { new Material() };
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public partial class LineRenderer : Renderer
    {
        public readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public partial class Camera : Behaviour
    {
        public float aspect = 16f / 9f;
        /// <summary>
        /// Takes the first live object tagged MainCamera that has a Camera. Unity also requires
        /// that Camera to be enabled; this stub does not check.
        /// </summary>
        public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.live)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public partial class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public partial class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public class MainModule { public bool loop = true; }
        public class ShapeModule { public float radius = 1; }
        public class EmissionModule { public MinMaxCurve rateOverTime = 10; }
        public class ForceOverLifetimeModule
        {
            public bool enabled;
            public MinMaxCurve x, y;
        }
        public class CollisionModule
        {
            public bool enabled;
            public readonly Transform[] planes = new Transform[6];
            public void SetPlane(int index, Transform transform) => planes[index] = transform;
        }

        public MainModule main = new MainModule();
        public ShapeModule shape = new ShapeModule();
        public EmissionModule emission = new EmissionModule();
        public ForceOverLifetimeModule forceOverLifetime = new ForceOverLifetimeModule();
        public ForceOverLifetimeModule velocityOverLifetime = new ForceOverLifetimeModule();
        public CollisionModule collision = new CollisionModule();
        public float startLifetime = 1;
        public bool loop { get => main.loop; set => main.loop = value; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// The controller's parameters, and clips that play while a parameter has a value. A playing clip
    /// fires its events once a loop: each calls a method by name on the Animator's GameObject.
    /// </summary>
    public partial class Animator : Behaviour
    {
        public class Clip
        {
            public string state, parameter;
            public int value;
            public float length = 1;
            public List<(float time, string method, object argument)> events = new List<(float, string, object)>();
        }

        public List<Clip> clips = new List<Clip>();
        public float speed = 1;
        readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        Clip playing;
        float clipTime;
        string forcedState;

        /// <summary>Scene setup: a clip that plays while parameter == value and calls methods at the given times.</summary>
        public Clip AddClip(string parameter, int value, float length, params (float time, string method, object argument)[] events)
        {
            var clip = new Clip { state = parameter + value, parameter = parameter, value = value, length = length, events = events.ToList() };
            clips.Add(clip);
            return clip;
        }

        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? v : 0;
        public void Play(string state) => forcedState = state;
        /// <summary>Host side: the state last started by Play, for `show`.</summary>
        public string playedState => forcedState;
        /// <summary>
        /// Here this clears the state forced by Play, so the parameters choose the clip again. In
        /// Unity it only leaves the recorder's playback mode.
        /// </summary>
        public void StopPlayback() => forcedState = null;

        void Update()
        {
            var clip = clips.FirstOrDefault(c => c.state == forcedState)
                ?? clips.FirstOrDefault(c => c.parameter != null && GetInteger(c.parameter) == c.value);
            if (clip != playing)
            {
                playing = clip;
                clipTime = 0;
            }
            if (clip == null) return;
            float before = clipTime;
            clipTime += Time.deltaTime * speed;
            foreach (var e in clip.events.ToList())
                if (e.time >= before && e.time < clipTime || clipTime >= clip.length && e.time >= before)
                    gameObject.SendMessage(e.method, e.argument);
            if (clipTime >= clip.length) clipTime = 0;
        }
    }
}
