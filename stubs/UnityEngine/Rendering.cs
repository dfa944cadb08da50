// Stand-in for the Unity engine: cameras, materials, renderers and textures. Nothing is drawn;
// a camera's Render reads the colour of what its forward ray hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public int renderQueue = -1;
        public readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            mainTextureScale = source.mainTextureScale;
            renderQueue = source.renderQueue;
            settings = new Dictionary<string, string>(source.settings);
        }
        public void SetOverrideTag(string tag, string value) => settings[tag] = value;
        public void SetInt(string name, int value) => settings[name] = value.ToString();
        public void EnableKeyword(string keyword) => settings[keyword] = "on";
        public void DisableKeyword(string keyword) => settings.Remove(keyword);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public readonly List<Vector3> positions = new List<Vector3>();
        public void AddPosition(Vector3 position) => positions.Add(position);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum TextureFormat { ARGB32 }
    public enum RenderTextureFormat { ARGB32, Default }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        internal Color[] pixels;
        protected void Size(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// The format and mipChain arguments are ignored in this stub, while Unity builds the
        /// texture with that format and, when asked, a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipChain = false) => Size(width, height);
        /// <summary>Copies from RenderTexture.active.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, rt.pixels[((int)source.y + y) % rt.height * rt.width + ((int)source.x + x) % rt.width]);
        }
        /// <summary>
        /// Apply does nothing in this stub; in Unity it uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
        public void SetPixel(int x, int y, Color c) => pixels[Wrap(y, height) * width + Wrap(x, width)] = c;
        /// <summary>Coordinates wrap.</summary>
        public Color GetPixel(int x, int y) => pixels[Wrap(y, height) * width + Wrap(x, width)];
        static int Wrap(int v, int n) => (v % n + n) % n;
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default) => Size(width, height);
        /// <summary>
        /// Create allocates nothing and returns true in this stub, while Unity creates the
        /// texture's GPU resource here.
        /// </summary>
        public bool Create() => true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// The aspect is fixed at 1280 by 720 in this stub, whereas a Unity camera's aspect follows
        /// the screen or target size.
        /// </summary>
        const float aspect = 1280f / 720f;
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Math.PI / 360);

        /// <summary>Screen pixels (0 0 bottom left) to the camera's local frame at the given depth.</summary>
        Vector3 Local(Vector3 screen, float depth)
        {
            float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
            return new Vector3(nx * HalfHeight(depth) * aspect, ny * HalfHeight(depth), depth);
        }
        public Ray ScreenPointToRay(Vector3 screen)
        {
            Quaternion r = transform.rotation;
            if (orthographic) return new Ray(transform.position + r * Local(screen, 0), transform.forward);
            return new Ray(transform.position, r * Local(screen, 1));
        }
        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen) => transform.position + transform.rotation * Local(screen, screen.z);
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float h = HalfHeight(l.z);
            return new Vector3((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height, l.z);
        }

        /// <summary>Fills targetTexture with the material colour of the renderer first hit ahead, else black.</summary>
        public void Render()
        {
            Color c = Color.black;
            // Only the single forward ray, out to 1000 units, decides the colour here, whereas
            // Unity draws the whole view into the target.
            if (Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit hit, 1000))
            {
                Renderer r = hit.collider.GetComponent<Renderer>();
                if (r != null) c = r.material.color;
            }
            if (targetTexture != null)
                for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = c;
        }
    }
}
