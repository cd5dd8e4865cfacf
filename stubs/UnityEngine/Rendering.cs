// Stand-in for the Unity engine: renderers, materials, shaders, textures and sprites.
// Nothing is drawn: these hold the values scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        Renderer matOwner;  // the renderer that made mat its own (a copied renderer is not it)

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (!ReferenceEquals(matOwner, this)) { mat = new Material(sharedMaterial); matOwner = this; }
                return mat;
            }
            set { sharedMaterial = value; }
        }

        public Material sharedMaterial
        {
            get { return mat ?? (mat = new Material(Shader.Find("Standard"))); }
            set { mat = value; matOwner = null; }
        }

        // Seen by a camera: enabled, on an active object, and its position inside some camera's view.
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                foreach (Camera cam in Camera.allCameras)
                {
                    Vector3 v = cam.WorldToViewportPoint(transform.position);
                    if (v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) return true;
                }
                return false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        // Unity starts a line with two points. A copied renderer (Instantiate) makes the list its own on first change.
        List<Vector3> points = new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        LineRenderer pointsOwner;

        List<Vector3> OwnPoints()
        {
            if (!ReferenceEquals(pointsOwner, this)) { points = new List<Vector3>(points); pointsOwner = this; }
            return points;
        }

        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get { return points.Count; }
            set
            {
                List<Vector3> own = OwnPoints();
                while (own.Count > value) own.RemoveAt(own.Count - 1);
                while (own.Count < value) own.Add(new Vector3(0f, 0f, 0f));
            }
        }

        public int numPositions { get => positionCount; set => positionCount = value; }

        public void SetVertexCount(int count) => positionCount = count;

        // Unity logs an index out of range and goes on.
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Count) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else OwnPoints()[index] = position;
        }

        public Vector3 GetPosition(int index) => points[index];

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Shader : Object
    {
        // No shader files here: any name gives a shader of that name.
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }

        // Not Unity's: a blank material, as a placeholder for an asset that isn't here.
        public Material() : this(Shader.Find("Standard")) { }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            props = new Dictionary<string, object>(source.props);
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetColor(string name, Color value) => props[name] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out object v) ? (Color)v : new Color(1f, 1f, 1f, 1f);
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) ? (Vector4)v : new Vector4(0f, 0f, 0f, 0f);
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Keeps the file and takes its size from a PNG or JPEG header; false when it is neither.
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data[0] != 0xFF || data[1] != 0xD8) return false;
            for (int i = 2; i + 8 < data.Length; )
            {
                if (data[i] != 0xFF) return false;
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + ((data[i + 2] << 8) | data[i + 3]);
            }
            return false;
        }
    }

    public class RenderTexture : Texture
    {
    }

    public static class Graphics
    {
        // Nothing is drawn.
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
