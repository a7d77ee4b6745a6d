// Stand-in for Unity's rendering types: Renderer, Material, Texture2D, Camera, Projector, particles, render/quality settings and Screen (state only, nothing is drawn).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Rendering types here only hold the values set on them and draw nothing; Screen.SetSize
    /// changes the reported size and dpi, and the HostReset methods put the skybox and the screen
    /// back to their defaults.
    /// </summary>
    public enum TextureFormat { ARGB32 = 5 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
        public Material material
        {
            // The getter returns the shared first material itself, whereas Unity's
            // Renderer.material returns a copy made for this renderer.
            get => mats.Length > 0 ? mats[0] : null;
            set { mats = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; mats[0] = value; }
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// Format and mipmap are ignored here, whereas Unity uses them to allocate the texture's
        /// pixel data.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipmap = true)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the size from a PNG IHDR chunk or a JPEG start-of-frame marker; anything else is refused.
        public bool LoadImage(byte[] data)
        {
            if (data == null) return false;
            int w = 0, h = 0;
            byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data.Length >= 24 && data.AsSpan(0, 8).SequenceEqual(png) && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            else if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 3 < data.Length && data[i] == 0xFF)
                {
                    int m = data[i + 1];
                    if (m == 0xFF) { i++; continue; }
                    if (m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        if (i + 8 < data.Length) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; }
                        break;
                    }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            if (w <= 0 || h <= 0) return false;
            width = w;
            height = h;
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float[] layerCullDistances { get; set; } = new float[32];
    }

    public sealed class Projector : Behaviour
    {
        public float orthographicSize { get; set; } = 10f;
        public float farClipPlane { get; set; } = 100f;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        internal static void HostReset() => skybox = null;
    }

    public static class QualitySettings
    {
        // The player keeps the chosen level between launches in its prefs, as Unity's player does.
        const string LevelKey = "UnityGraphicsQuality";
        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        public static int GetQualityLevel() => PlayerPrefs.GetInt(LevelKey, 0);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => PlayerPrefs.SetInt(LevelKey, Math.Clamp(index, 0, names.Length - 1));
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get; private set; } = 320f;
        public static Resolution currentResolution => new Resolution { width = width, height = height };

        public static void SetSize(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }
        internal static void HostReset() => SetSize(1280, 720, 320f);
    }
}
