// Stand-in for the Unity engine's rendering types (materials, shaders, renderers, meshes, cameras, colliders): values are kept, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shader, made on first request and cached, unlike Unity, which returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (shaders)
            {
                Shader s;
                if (!shaders.TryGetValue(name, out s))
                {
                    s = new Shader { name = name };
                    shaders[name] = s;
                }
                return s;
            }
        }
    }


    public class Material : Object
    {
        readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public int renderQueue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? string.Empty : shader.name;
        }

        /// <summary>
        /// Texture scales set through SetTextureScale are not copied, unlike Unity, which copies
        /// every property of the source material.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            textureScales[propertyName] = scale;
        }
    }


    public class Renderer : Component
    {
        // A renderer of the scene comes with its (blank) material.
        Material[] materials_ = { new Material((Shader)null) };

        public bool enabled = true;
        public int sortingOrder;

        public Material sharedMaterial
        {
            get { return materials_.Length > 0 ? materials_[0] : null; }
            set { materials_ = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return materials_; }
            set { materials_ = value ?? new Material[0]; }
        }

        /// <summary>
        /// Gets and sets the shared material itself, unlike Unity, where reading material gives
        /// this renderer its own copy.
        /// </summary>
        public Material material
        {
            get { return sharedMaterial; }
            set { sharedMaterial = value; }
        }
    }


    public class MeshRenderer : Renderer
    {
    }


    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
    }


    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
    }


    public class Collider : Component
    {
        public bool enabled = true;
    }


    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    // A perspective or orthographic camera looking down its forward axis; the screen is Screen.width x Screen.height.
    public sealed class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        public float aspect
        {
            // Always the screen's ratio, even with a targetTexture, and 1 when the screen height
            // is 0; it cannot be set, unlike Unity's aspect.
            get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
        }

        float HalfHeightAt(float distance)
        {
            return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeightAt(local.z);
            float hw = hh * aspect;
            return new Vector3(hw == 0 ? 0.5f : 0.5f + local.x / (2 * hw), hh == 0 ? 0.5f : 0.5f + local.y / (2 * hh), local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeightAt(v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2 * hh * aspect, (v.y - 0.5f) * 2 * hh, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(p));
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p);
            if (orthographic)
            {
                return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }
    }
}
