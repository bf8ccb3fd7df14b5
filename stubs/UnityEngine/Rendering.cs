// Stand-in for Unity's camera, rendering, animation and audio types: not Unity. Nothing is drawn or
// heard; the camera projects as a 60-degree perspective camera on the 1080 x 1920 portrait screen,
// and Animator and AudioSource record what the scripts ask of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3((l.x / (z * TanHalf * Aspect) + 1) / 2, (l.y / (z * TanHalf) + 1) / 2, l.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            float x = (s.x / Screen.width * 2 - 1) * TanHalf * Aspect, y = (s.y / Screen.height * 2 - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = screenPoint;
            if (cam == null) return true;
            Ray ray = cam.ScreenPointToRay(screenPoint);
            Vector3 n = rect.forward;
            float d = Vector3.Dot(ray.direction, n);
            if (Math.Abs(d) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - ray.origin, n) / d;
            worldPoint = ray.GetPoint(t);
            return t >= 0;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        /// <summary>
        /// Only the name and colour are copied, where Unity copies the shader and every property.
        /// </summary>
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        bool ownCopy;
        public Material material
        {
            get { if (!ownCopy) { sharedMaterial = new Material(sharedMaterial); ownCopy = true; } return sharedMaterial; }
            set { sharedMaterial = value; ownCopy = true; }
        }
        internal override void OnCloned() => ownCopy = false;
    }
    public class MeshRenderer : Renderer { }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        /// <summary>The stand-in's record of what was played, for the host and tests.</summary>
        public List<string> played = new List<string>();
        public void Play() => played.Add(clip?.name);
        public void PlayOneShot(AudioClip c, float volumeScale = 1)
        {
            if (c == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            played.Add(c.name);
        }
        internal override void OnCloned() => played = new List<string>();
    }

    public class Animator : Behaviour
    {
        /// <summary>The stand-in's record: triggers, bools set and states played, in order.</summary>
        public List<string> calls = new List<string>();
        public void SetTrigger(string name) => calls.Add("trigger " + name);
        public void SetBool(string name, bool value) => calls.Add("bool " + name + "=" + value);
        /// <summary>
        /// The layer and normalizedTime are ignored and only the state name is recorded. Unity uses
        /// both.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => calls.Add("play " + stateName);
        internal override void OnCloned() => calls = new List<string>();
    }
}
