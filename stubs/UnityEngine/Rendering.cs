// Stand-ins for Unity's rendering types (renderer): nothing is drawn. Materials keep the values
// set on them; a text's size follows a plain rule (TextMesh.Measure): each character is
// GLYPH_WIDTH x characterSize wide and each line characterSize x lineSpacing high; a Renderer's
// bounds are the size of the text or sprite on its object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public static Color operator *(Color a, Color b)
        {
            return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
        }

        public override string ToString()
        {
            return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Bounds
    {
        public Vector3 center { get; set; }
        public Vector3 extents { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum TextAlignment { Left, Center, Right }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public FilterMode filterMode { get; set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Shader : Object
    {
        /// <summary>The shader of a material the engine makes when none is given.</summary>
        internal static readonly Shader Default = new Shader { name = "Diffuse" };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            m_values = new Dictionary<string, object>(source.m_values);
        }

        public bool HasProperty(string propertyName)
        {
            return m_values.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            object value;
            return m_values.TryGetValue(propertyName, out value) ? (Color)value : Color.white;
        }

        public void SetColor(string propertyName, Color color)
        {
            m_values[propertyName] = color;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            m_values[propertyName] = texture;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            m_values[propertyName + "_Offset"] = offset;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            m_values[propertyName + "_Scale"] = scale;
        }

        public float GetFloat(string propertyName)
        {
            object value;
            return m_values.TryGetValue(propertyName, out value) ? (float)value : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_values[propertyName] = value;
        }
    }

    public class Font : Object
    {
        public delegate void FontTextureRebuildCallback();

        public event FontTextureRebuildCallback textureRebuildCallback;

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
        }
    }

    public class Renderer : Component
    {
        private Material m_material;

        public bool enabled { get; set; }
        public Material sharedMaterial { get; set; }

        public Renderer()
        {
            enabled = true;
        }

        /// <summary>The object's own copy of its material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = sharedMaterial != null ? new Material(sharedMaterial) : new Material(Shader.Default);
                }
                return m_material;
            }
            set { sharedMaterial = value; m_material = null; }
        }

        public Material[] sharedMaterials
        {
            get { return sharedMaterial == null ? new Material[0] : new Material[] { sharedMaterial }; }
        }

        public Material[] materials
        {
            get { return sharedMaterial == null && m_material == null ? new Material[0] : new Material[] { material }; }
        }

        public Bounds bounds
        {
            get
            {
                Vector2 size = Vector2.zero;
                TextMesh text = GetComponent<TextMesh>();
                if (text != null)
                {
                    size = TextMesh.Measure(text.text, text.characterSize, text.lineSpacing);
                }
                Bounds b = new Bounds();
                b.center = transform.position;
                b.extents = new Vector3(size.x / 2f, size.y / 2f, 0f);
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        /// <summary>Width of one character, in units of characterSize.</summary>
        public const float GLYPH_WIDTH = 0.6f;

        private static readonly Font s_defaultFont = new Font { name = "Arial" };

        public string text = "";
        public Font font = s_defaultFont;
        public int fontSize;
        public FontStyle fontStyle;
        public float characterSize = 1f;
        public float lineSpacing = 1f;
        public float offsetZ;
        public TextAnchor anchor = TextAnchor.UpperLeft;
        public TextAlignment alignment = TextAlignment.Left;
        public Color color = Color.white;

        /// <summary>The plain size rule: the longest line's characters by the line count.</summary>
        public static Vector2 Measure(string text, float characterSize, float lineSpacing)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.zero;
            }
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest * characterSize * GLYPH_WIDTH, lines.Length * characterSize * lineSpacing);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 240f;

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    if (((Camera)o).enabled)
                    {
                        cameras.Add((Camera)o);
                    }
                }
                return cameras.ToArray();
            }
        }
    }

    public class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
