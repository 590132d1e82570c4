// Stand-in for the Unity engine (not Unity's code): sound, particles, cameras, sprites and
// renderers. Nothing is drawn or heard: a played clip is printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play()
        {
            PlayClipAtPoint(clip, transform.position, volume);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            // Position and volume are ignored and only the clip's name is printed. Unity instead
            // creates a temporary audio source at the point that plays the clip.
            Engine.Print("clip " + (clip == null ? "(none)" : clip.name));
        }
    }

    /// <summary>
    /// Alive for its duration from when its object was last activated.
    /// </summary>
    public class ParticleSystem : Component
    {
        float duration = 1f, since;
        bool emitting = true;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool IsAlive()
        {
            // Only the time since activation counts here. Turning emission off has no effect on
            // the result.
            return Time.time - since < duration;
        }

        internal override void OnActivated()
        {
            since = Time.time;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.duration; }
                set { system.duration = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            // The camera's enabled flag is not checked, unlike Unity, which returns only an
            // enabled camera tagged MainCamera.
            get { return Engine.Live().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; internal set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;

        /// <summary>
        /// The sprite's box in world space, scaled by the transform.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = sprite == null ? Vector3.zero : Vector3.Scale(sprite.bounds.size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), 0));
            }
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public override string ToString()
        {
            return string.Join(", ", colors.Select(c => c.Key + " " + c.Value));
        }
    }

    public class MeshRenderer : Renderer
    {
        /// <summary>
        /// A copy of the block last set, overriding the shared material's properties.
        /// </summary>
        public MaterialPropertyBlock propertyBlock { get; private set; }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            propertyBlock = new MaterialPropertyBlock();
            foreach (var color in properties.colors)
            {
                propertyBlock.SetColor(color.Key, color.Value);
            }
        }
    }
}
