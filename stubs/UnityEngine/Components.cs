// Engine stand-in (not Unity): the engine components the game's scripts ask for — audio, the
// animator, cameras, colliders and the 2D ray test. Nothing is drawn or heard: an AudioSource only
// keeps its clip and whether it plays, and an Animator plays the clips that the host's table gives
// its object (a clip lasts its length and may end in an animation event, a method called by
// SendMessage, and a next state; a clip may also move its object back and forth).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    /// <summary>One entry of the host's animator table.</summary>
    public sealed class Clip
    {
        public string Trigger;      // the trigger that starts it; null for a clip that plays when its object is shown
        public string State;        // the state's name while it plays (a trigger into the state it is in does nothing)
        public float Length = 0.5f;
        public string Event;        // method sent to the object when the clip ends
        public string Next;         // the state that follows
        public bool Loop;
        public bool Hold;           // the state stays when the clip ends; otherwise it goes to Next or back to the default state
        public Vector3? From, To;   // a looping clip may sweep localPosition between these, there and back
        public string[] Show;       // objects under the animator that the clip shows when it starts
        public string[] Hide;       // and those it hides when it ends
    }
}

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;
        public float normalizedTime { get; }
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [SerializeField] private List<Clip> clips = new List<Clip>();
        private Clip current;
        private float time;
        private bool ended;

        public float speed { get; set; } = 1;
        public string state { get; private set; } = string.Empty;
        public string lastTrigger { get; private set; } = string.Empty;

        /// <summary>The host's table entries for this object.</summary>
        public void AddClip(Clip clip) { clips.Add(clip); }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            Clip clip = clips.Find(c => c.Trigger == name);
            if (clip != null && clip.State != state) Play(clip);
        }

        private void Play(Clip clip)
        {
            current = clip;
            state = clip.State;
            time = 0;
            ended = false;
            Runtime.Playing(this);
            SetShown(clip.Show, true);
        }

        private void SetShown(string[] names, bool shown)
        {
            if (names == null) return;
            foreach (GameObject go in Runtime.AllObjects())
                if (Array.IndexOf(names, go.name) >= 0 && go.transform.IsChildOf(transform)) go.SetActive(shown);
        }

        internal override void OnShown()
        {
            Clip clip = clips.Find(c => c.Trigger == null);
            if (clip != null) Play(clip);
        }

        internal override void FrameStep(float dt)
        {
            Clip clip = current;
            if (clip == null) return;
            time += dt * speed;
            if (clip.From.HasValue)
            {
                float p = (time / clip.Length) % 2f;
                float k = p <= 1 ? p : 2 - p;
                transform.localPosition = clip.From.Value + (clip.To.Value - clip.From.Value) * k;
            }
            if (clip.Loop || ended || time < clip.Length) return;
            ended = true;
            SetShown(clip.Hide, false);
            if (clip.Event != null) gameObject.SendMessage(clip.Event);
            if (clip.Hold || current != clip) return;
            Clip next = clips.Find(c => c.State == clip.Next && c != clip);
            if (next != null) Play(next);
            else { current = null; state = clip.Next ?? string.Empty; }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state, current == null ? 1f : time / current.Length);
        }
    }

    /// <summary>Screen and world are the same plane here: the mapping is one to one.</summary>
    public class Camera : Behaviour
    {
        private static Camera fallback;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Runtime.AllObjects())
                    foreach (Component c in go.components)
                        if (c is Camera cam && go.activeInHierarchy) return cam;
                if (!fallback) fallback = Runtime.MakePrefab(new GameObject("Main Camera")).AddComponent<Camera>();
                return fallback;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Transform transform { get; internal set; }
        public BoxCollider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>A zero direction tests the point: the top active box under it is hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            List<GameObject> all = Runtime.AllObjects();
            for (int i = all.Count - 1; i >= 0; i--)
            {
                GameObject go = all[i];
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is BoxCollider2D box) || !box.enabled) continue;
                    Vector3 center = go.transform.position, scale = go.transform.lossyScale;
                    float hw = Math.Abs(box.size.x * scale.x) / 2, hh = Math.Abs(box.size.y * scale.y) / 2;
                    if (Math.Abs(origin.x - center.x) <= hw && Math.Abs(origin.y - center.y) <= hh)
                        return new RaycastHit2D { transform = go.transform, collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position, scale = rect.lossyScale;
            localPoint = new Vector2(scale.x == 0 ? 0 : (screenPoint.x - origin.x) / scale.x, scale.y == 0 ? 0 : (screenPoint.y - origin.y) / scale.y);
            return true;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
