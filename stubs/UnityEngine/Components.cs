// Stand-in for the Unity engine's built-in components and assets: Camera, Animator, audio,
// Rigidbody, renderers, materials, textures, meshes, particles. They keep their values; a sound
// played is printed as "<object> plays <clip>".
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>The ray from the camera through a screen point, from fieldOfView and the screen size.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            float nx = (position.x / Screen.width * 2 - 1) * tan * aspect;
            float ny = (position.y / Screen.height * 2 - 1) * tan;
            // Unity starts this ray on the near clip plane and uses the camera's viewport, but
            // here it starts at the camera's position and spans the whole screen.
            return new Ray(transform.position, transform.rotation * new Vector3(nx, ny, 1));
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return name == state; }
        public float normalizedTime { get { return 0; } }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps its parameters; it is always in state "Idle".</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        internal override Component ShallowCopy()
        {
            var copy = (Animator)base.ShallowCopy();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays set until ResetTrigger, whereas in Unity a transition that uses it
        /// clears it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void Play(string state) { parameters["state:" + state] = true; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0f; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) ? (int)v : 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = "Idle" }; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true until Stop, whereas Unity's turns false when a clip that does not loop
            // ends.
            isPlaying = true;
            Debug.Print(name + " plays " + (clip == null ? "nothing" : clip.name));
        }
        public void PlayOneShot(AudioClip c) { Debug.Print(name + " plays " + (c == null ? "nothing" : c.name)); }
        public void Stop() { isPlaying = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Force mode ignores mass here, as Acceleration does, but Unity divides it by mass.
            // With mass 2, force 10 and fixedDeltaTime 0.02, velocity gains 0.2 here and 0.1 in
            // Unity.
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1) : force * Time.fixedDeltaTime;
        }
    }

    public class Texture : Object
    {
        public Texture() { }
        public Texture(string name) { this.name = name; }
        public override string ToString() { return name + " (UnityEngine.Texture2D)"; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(string name) : base(name) { }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
        public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out var v) ? v : Vector2.zero; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>Like Unity, the first read makes this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the plain name, where Unity's adds " (Instance)".
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
        public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Gives the shared mesh itself, whereas Unity's mesh first gives this filter its own copy.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Print(name + " plays particles"); }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { Debug.Print(name + " emits " + count + " particles"); }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
