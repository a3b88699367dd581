// Stand-in for the Unity engine: plain components and services where the engine would draw,
// animate, simulate or store. They keep the values the scripts set; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = new Color(1, 1, 1);
        public int renderQueue = 2000;
        private readonly Dictionary<string, object> properties;

        public Material()
        {
            properties = new Dictionary<string, object>();
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
            renderQueue = source.renderQueue;
            properties = new Dictionary<string, object>(source.properties);
        }

        public void SetColor(string name, Color value) => properties[name] = value;

        public void SetFloat(string name, float value) => properties[name] = value;

        public float GetFloat(string name) => properties.TryGetValue(name, out object value) ? (float)value : 0;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];

        public Material material => materials[0];

        // Each clone gets its own copies of the materials.
        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.materials = materials.Select(m => new Material(m)).ToArray();
            return copy;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;

        public float GetBlendShapeWeight(int index) => weights.GetValueOrDefault(index);
    }

    // A plain orthographic camera over a screen of pixelWidth by pixelHeight.
    public class Camera : Behaviour
    {
        public const int pixelWidth = 800, pixelHeight = 600;
        public float orthographicSize = 5;

        // The first enabled camera on an active object.
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }
    }

    public class Animator : Behaviour { }

    public class AnimationState
    {
        public float normalizedTime;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.GetValueOrDefault(name);

        public void AddClip(string name) => states[name] = new AnimationState();

        // Plays from the start.
        public bool Play()
        {
            foreach (AnimationState state in states.Values)
                state.normalizedTime = 0;
            return true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // Pushes the body away from the explosion, less the farther it is, not at all past radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude < explosionRadius)
                velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public static class Resources
    {
        // The game's own Resources folder, beside the program; images load as textures.
        public static Object Load(string path)
        {
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture { name = path } : null;
        }
    }

    // Kept in a plain file beside the program, so values last from one run to the next.
    public static class PlayerPrefs
    {
        public static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        private static Dictionary<string, int> Read()
        {
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { Escape }

    // Fed by the start: the keys down in this frame and where the mouse is.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
