// Stand-in for Unity's built-in components and assets: Camera, Physics and Collider, Animation, ParticleSystem,
// Renderer, GUITexture, Texture2D, Material, Rigidbody, plus GUI and GUIUtility, which draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A pinhole at its transform looking along its forward (+z), fieldOfView vertical over the screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The enabled camera on the active object tagged "MainCamera".</summary>
        public static Camera mainCamera => Engine.Objects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        float focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position,
            transform.rotation * new Vector3((p.x - Screen.width / 2f) / focal, (p.y - Screen.height / 2f) / focal, 1));

        /// <summary>z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(Screen.width / 2f + l.x * focal / l.z, Screen.height / 2f + l.y * focal / l.z, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation *
            new Vector3((p.x - Screen.width / 2f) / focal * p.z, (p.y - Screen.height / 2f) / focal * p.z, p.z);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    /// <summary>A sphere of radius at its transform's position.</summary>
    public class Collider : Behaviour
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider on an active object that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()))
            {
                Vector3 oc = ray.origin - c.transform.position;
                float b = Vector3.Dot(oc, ray.direction), d = b * b - Vector3.Dot(oc, oc) + c.radius * c.radius;
                if (!c.enabled || d < 0) continue;
                float t = -b - (float)Math.Sqrt(d);
                // A ray that starts inside the sphere hits its far side here, whereas Unity's
                // Raycast does not detect a collider that contains the ray's origin.
                if (t < 0) t = -b + (float)Math.Sqrt(d);
                if (t >= 0 && t < hit.distance)
                    hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = c };
            }
            return hit.collider != null;
        }
    }

    public enum WrapMode { Default = 0, Once = 1 }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent e)
        {
            events.Add(e);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    public class AnimationState
    {
        public WrapMode wrapMode;
        internal AnimationClip clip;
    }

    /// <summary>Plays a clip once: isPlaying until its length has passed; its events are sent to the object by
    /// SendMessage when their time is reached.</summary>
    public class Animation : Behaviour
    {
        [SerializeField] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;
        float t;
        int next;

        public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clip = clip };
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public bool isPlaying => playing != null;

        public bool Play(string animation)
        {
            playing = this[animation];
            t = next = 0;
            return playing != null;
        }

        /// <summary>
        /// This switches to the clip at once, with no blending, whereas Unity's CrossFade fades
        /// from the old clip to the new one over a short time.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void Stop() => playing = null;

        void Update()
        {
            AnimationState s = playing;
            if (s == null) return;
            t += Time.deltaTime;
            while (playing == s && next < s.clip.events.Count && s.clip.events[next].time <= t + 1e-4f)
                SendMessage(s.clip.events[next++].functionName);
            if (playing == s && t >= s.clip.length - 1e-4f) playing = null;
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Emit do nothing in this stub, whereas Unity's start the system and emit
        /// particles.
        /// </summary>
        public void Play() { }
        public void Emit(int count) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        /// <summary>Inside the pixel rect: transform position times the screen size, plus pixelInset.</summary>
        public bool HitTest(Vector3 screenPosition)
        {
            float x = transform.position.x * Screen.width + pixelInset.x, y = transform.position.y * Screen.height + pixelInset.y;
            return screenPosition.x >= x && screenPosition.x < x + pixelInset.width && screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>Its rotation is its transform's.</summary>
    public class Rigidbody : Component
    {
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// This sets the rotation at once, whereas Unity's MoveRotation applies it during the next
        /// physics step.
        /// </summary>
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture image) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        /// <summary>The text of the last label drawn.</summary>
        public static string lastLabel;
        public static void Label(Rect position, string text) => lastLabel = text;
        /// <summary>
        /// This never reports a click, whereas Unity's GUI.Button returns true on the frame the
        /// button is clicked.
        /// </summary>
        public static bool Button(Rect position, Texture image) => false;
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
