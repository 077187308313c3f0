// Stand-in for Unity's assets and non-UI components (materials, textures, renderers, physics
// bodies, audio, cameras) and its attributes: nothing is simulated; they keep the values set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            textures = new Dictionary<string, Texture>(source.textures);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            offsets = new Dictionary<string, Vector2>(source.offsets);
            keywords = new HashSet<string>(source.keywords);
        }

        internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };

        /// <summary>The "_MainTex" texture.</summary>
        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);

        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors.GetValueOrDefault(name);

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
    }

    public class Renderer : Component
    {
        private Material[] shared;

        public bool enabled { get; set; } = true;

        /// <summary>A blank material is made on first access when none was set.</summary>
        public Material[] materials
        {
            // The getter returns the stored array itself, so writing an element changes the
            // renderer. Unity's materials returns a fresh array of the renderer's own material
            // copies, so a write to an element of it is lost.
            get
            {
                if (shared == null || shared.Length == 0)
                {
                    shared = new[] { new Material() };
                }
                return shared;
            }
            set => shared = value;
        }

        /// <summary>The same instance as materials[0].</summary>
        public Material material
        {
            get => materials[0];
            set => materials[0] = value;
        }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public sealed class Font : Object
    {
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class Camera : Behaviour
    {
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public sealed class Animator : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    /// <summary>What OnCollisionEnter receives; the example or a test makes one to play the physics' part.</summary>
    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }

    public enum ForceMode
    {
        Impulse = 1
    }

    /// <summary>No physics: an impulse changes the velocities (mass 1), nothing moves.</summary>
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        /// <summary>
        /// Torque goes straight into angularVelocity here; Unity divides it by the body's inertia
        /// tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>No sound: keeps its settings, whether it plays, and the last clip it was told to play.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastPlayedClip { get; private set; }

        public void Play()
        {
            isPlaying = true;
            lastPlayedClip = clip;
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => lastPlayedClip = clip;
    }

    /// <summary>Nothing is drawn: the last blit is recorded.</summary>
    public static class Graphics
    {
        public static Texture lastBlitSource;
        public static RenderTexture lastBlitDest;
        public static Material lastBlitMaterial;

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            lastBlitSource = source;
            lastBlitDest = dest;
            lastBlitMaterial = mat;
        }
    }

    /// <summary>Reads a local file (a path or a file:// address) at once; yielding it waits one frame.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            // A web address goes to File.ReadAllBytes as it is, so it fails, and a missing file
            // throws here at construction. Unity's WWW downloads over HTTP in the background and
            // reports failure through its error property.
            bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
        }

        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
    }

    public static class RenderSettings
    {
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static Material skybox { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, so AddComponent adds nothing more here; Unity adds the required
        /// component when a script with this attribute is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
