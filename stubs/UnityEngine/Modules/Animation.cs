// Stands in for the Unity engine (UnityEngine): legacy Animation, AnimationState/Clip/Curve/Event, Animator and avatars. States are stored and advanced by time, and a playing clip's events are sent; nothing is posed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2, BasedOnRenderers = 1 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent, inWeight, outWeight;
        public int tangentMode;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; inWeight = outWeight = 1f / 3; tangentMode = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value) { this.inTangent = inTangent; this.outTangent = outTangent; }
        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight) : this(time, value, inTangent, outTangent) { this.inWeight = inWeight; this.outWeight = outWeight; }
    }

    [Serializable]
    public class AnimationCurve
    {
        List<Keyframe> m_Keys = new List<Keyframe>();
        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_Keys.AddRange(keys); Sort(); } }
        void Sort() { m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
        public Keyframe[] keys { get { return m_Keys.ToArray(); } set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); Sort(); } }
        public int length { get { return m_Keys.Count; } }
        public Keyframe this[int index] { get { return m_Keys[index]; } }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            foreach (var k in m_Keys) if (k.time == key.time) return -1;
            m_Keys.Add(key); Sort(); return m_Keys.IndexOf(key);
        }
        /// <summary>
        /// Unlike the other setters, this one has nothing to report here.
        /// </summary>
        public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); m_Keys.Add(key); Sort(); return m_Keys.IndexOf(key); }
        public void RemoveKey(int index) { m_Keys.RemoveAt(index); }
        /// <summary>
        /// Does nothing here, while Unity recomputes the tangents of the key at that index so the
        /// curve runs smoothly through it.
        /// </summary>
        public void SmoothTangents(int index, float weight) { }
        public void ClearKeys() { m_Keys.Clear(); }

        // Hermite interpolation between neighbouring keys, clamped (or looped / ping-ponged) outside.
        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float t0 = m_Keys[0].time, t1 = m_Keys[n - 1].time, len = t1 - t0;
            if (len > 0 && (time < t0 || time > t1))
            {
                WrapMode w = time < t0 ? preWrapMode : postWrapMode;
                if (w == WrapMode.Loop) time = t0 + Repeat(time - t0, len);
                else if (w == WrapMode.PingPong) { float r = Repeat(time - t0, len * 2); time = t0 + (r > len ? len * 2 - r : r); }
            }
            if (time <= t0) return m_Keys[0].value;
            if (time >= t1) return m_Keys[n - 1].value;
            for (int i = 0; i < n - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return m_Keys[n - 1].value;
        }
        static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
        }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) { return Linear(timeStart, value, timeEnd, value); }
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.RequireReceiver;
        public AnimationState animationState { get; internal set; }
    }

    public class Motion : Object
    {
        /// <summary>
        /// Both are fixed here, at 0 and false, rather than taken from the motion as in Unity.
        /// </summary>
        public float averageDuration { get { return 0; } }
        public bool isLooping { get { return false; } }
    }

    public class AnimationClip : Motion
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length;
        public float frameRate = 30f;
        public WrapMode wrapMode;
        public bool legacy = true;
        public Bounds localBounds;
        /// <summary>
        /// empty is always false here, whereas Unity reports true for a clip with no curves, and
        /// humanMotion is false even for clips Unity would treat as humanoid.
        /// </summary>
        public bool empty { get { return false; } }
        public bool humanMotion { get { return false; } }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events.Clear(); if (value != null) m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { if (evt != null) m_Events.Add(evt); }
        /// <summary>
        /// Empty here, so nothing is posed, while Unity applies the clip's values at that time to
        /// the object.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
        /// <summary>
        /// The curve is dropped, unlike Unity, which adds it to the clip, so a clip here never
        /// holds animated values.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
        public void ClearCurves() { }
        public void EnsureQuaternionContinuity() { }
        // A prefab line's clip "NAME;LENGTH;TIME@FUNCTION[@PARAMETER];...": its name, length and events.
        internal void SetFromLine(string line)
        {
            var parts = line.Split(';');
            name = parts[0];
            if (parts.Length > 1) length = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            for (int i = 2; i < parts.Length; i++)
            {
                var e = parts[i].Split('@');
                AddEvent(new AnimationEvent { time = float.Parse(e[0], System.Globalization.CultureInfo.InvariantCulture), functionName = e[1], stringParameter = e.Length > 2 ? e[2] : "" });
            }
        }
    }


    public sealed class AnimationState
    {
        internal Animation owner;
        internal bool m_Enabled, m_EvLive, m_EvEnd; // events: fired while live up to clip time m_EvAt; m_EvEnd: a one-shot play ran to its end
        internal float m_EvAt;
        internal float m_Time, m_Stamp, m_Speed = 1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public float weight;
        public WrapMode wrapMode;
        public int layer;
        public float length { get { return clip != null ? clip.length : 0f; } }
        // Time runs with game time while enabled; a Once/Default state disables itself at its end.
        public bool enabled
        {
            get { if (m_Enabled) { _ = time; } return m_Enabled; }
            set { m_Time = time; m_Stamp = Time.time; m_Enabled = value; }
        }
        public float time
        {
            get
            {
                if (!m_Enabled) return m_Time;
                float t = m_Time + (Time.time - m_Stamp) * m_Speed, len = length;
                if (len <= 0)
                {
                    // A blank clip (no length): a looping one stays at 0, a one-shot one ends once game time moves on.
                    if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return 0f;
                    if (Time.time > m_Stamp) { m_Enabled = false; m_Time = 0f; weight = 0f; }
                    return 0f;
                }
                switch (wrapMode)
                {
                    case WrapMode.Loop: return ((t % len) + len) % len;
                    case WrapMode.PingPong: { float r = ((t % (2 * len)) + 2 * len) % (2 * len); return r > len ? 2 * len - r : r; }
                    case WrapMode.ClampForever: return Math.Max(0f, Math.Min(len, t));
                    default:
                        if (t > len || t < 0) { m_Enabled = false; m_EvEnd = true; m_Time = 0f; weight = 0f; return 0f; }
                        return t;
                }
            }
            set { m_Time = value; m_Stamp = Time.time; }
        }
        public float speed { get { return m_Speed; } set { m_Time = time; m_Stamp = Time.time; m_Speed = value; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
        public float normalizedSpeed { get { return length > 0 ? speed / length : 0f; } set { speed = value * length; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] readonly List<AnimationState> m_States = new List<AnimationState>(); // a copy (Instantiate) starts with its own states
        AnimationClip m_Clip;
        // The clips that the prefab holds (Unity's serialized list): each is a state by its name.
        [SerializeField] AnimationClip[] m_Animations;
        // Every Animation made, for the frame's tick: playAutomatically and the clips' events.
        static readonly List<Animation> s_All = new List<Animation>();
        bool m_AutoPlayed;
        public Animation() { s_All.Add(this); }
        // After Update, as Unity's animation update: an Animation that has become active plays its clip if it plays
        // automatically, and a playing clip sends its events that its time has passed to its GameObject (SendMessage).
        internal static void Tick()
        {
            foreach (var a in s_All.ToArray())
            {
                if (a.m_Destroyed || a.gameObject == null) { s_All.Remove(a); continue; }
                if (!a.enabled || a.gameObject.m_IsAsset || !a.gameObject.activeInHierarchy) { a.m_AutoPlayed = false; continue; }
                if (!a.m_AutoPlayed) { a.m_AutoPlayed = true; if (a.playAutomatically && a.m_Clip != null) a.Play(); }
                foreach (var s in a.m_States.ToArray())
                {
                    if (!s.m_EvLive || s.clip == null) continue;
                    bool on = s.m_Enabled;
                    if (!on && !s.m_EvEnd) { s.m_EvLive = false; continue; }
                    float len = s.length, to = on ? s.m_Time + (Time.time - s.m_Stamp) * s.m_Speed : len, from = s.m_EvAt;
                    s.m_EvAt = to; s.m_EvLive = on;
                    bool loop = s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong;
                    var evs = s.clip.events; Array.Sort(evs, (x, y) => x.time.CompareTo(y.time));
                    for (int k = loop && len > 0 ? (int)Math.Floor(from / len) : 0; k <= (loop && len > 0 ? (int)Math.Floor(to / len) : 0); k++)
                        foreach (var ev in evs)
                        {
                            float t = ev.time + k * len;
                            if (t <= from || t > to || (!loop && t > len)) continue;
                            ev.animationState = s;
                            object p = ev.stringParameter != "" ? ev.stringParameter : ev.floatParameter != 0 ? ev.floatParameter : ev.intParameter != 0 ? ev.intParameter : null;
                            a.gameObject.SendMessage(ev.functionName, p, ev.messageOptions);
                            if (a.m_Destroyed) break;
                        }
                }
            }
        }
        // On a blank placeholder object the clips are unknown: a missing clip or state is made blank on demand.
        bool Blank { get { return gameObject != null && PlaceholderFactory.IsPlaceholder(gameObject); } }
        public AnimationClip clip
        {
            get { if (m_Clip == null && Blank) { m_Clip = new AnimationClip { name = gameObject.name }; AddState(m_Clip, m_Clip.name); } return m_Clip; }
            set { m_Clip = value; }
        }
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;
        public AnimationCullingType cullingType;
        public Bounds localBounds;

        public AnimationState this[string name] { get { return Find(name) ?? (Blank && !string.IsNullOrEmpty(name) ? AddState(new AnimationClip { name = name }, name) : null); } }
        AnimationState Find(string name)
        {
            foreach (var s in m_States) if (s.name == name) return s;
            if (m_Animations != null) foreach (var c in m_Animations) if (c != null && c.name == name) return AddState(c, name);
            return null;
        }
        AnimationState FindOrDefault(string name)
        {
            var s = Find(name);
            if (s == null && string.IsNullOrEmpty(name) && clip != null) s = Find(clip.name) ?? AddState(clip, clip.name);
            if (s == null && !string.IsNullOrEmpty(name) && m_Clip != null && m_Clip.name == name) s = AddState(m_Clip, name);
            if (s == null && !string.IsNullOrEmpty(name) && Blank) s = this[name];
            return s;
        }
        AnimationState AddState(AnimationClip c, string name)
        {
            var s = m_States.Find(o => o.name == name);
            if (s == null) { s = new AnimationState { owner = this, name = name }; m_States.Add(s); }
            s.clip = c; s.wrapMode = c != null && c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode; if (s.wrapMode == WrapMode.Default) s.wrapMode = WrapMode.Once;
            return s;
        }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { var s = Find(name); return s != null ? s.clip : null; }
        public void AddClip(AnimationClip clip, string newName) { if (clip != null) AddState(clip, newName); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) { AddClip(clip, newName); }
        public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

        public bool isPlaying { get { foreach (var s in m_States) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { var s = Find(name); return s != null && s.enabled; }

        public bool Play() { return Play(PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { var c = clip; return Play(c != null ? c.name : "", mode); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            var s = FindOrDefault(animation);
            if (s == null) return false;
            foreach (var o in m_States) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.weight = 0; o.time = 0; }
            s.time = s.speed < 0 ? s.length : 0f; s.enabled = true; s.weight = 1f;
            s.m_EvAt = s.m_Time - 1e-4f; s.m_EvLive = true; s.m_EvEnd = false;
            return true;
        }
        /// <summary>
        /// CrossFade plays the state at once at full weight with no fade, while Unity blends the
        /// weights over fadeLength.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
        public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
        /// <summary>
        /// The weight jumps to targetWeight at once instead of fading over fadeLength as in Unity.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength) { var s = Find(animation); if (s != null) { s.enabled = true; s.weight = targetWeight; } }
        /// <summary>
        /// Plays the clip right away and stops its layer, whereas Unity starts a queued copy only
        /// after the current ones finish.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return Find(animation); }
        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
        public void Stop() { foreach (var s in m_States) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = Find(name); if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (var s in m_States) s.time = 0; }
        public void Rewind(string name) { var s = Find(name); if (s != null) s.time = 0; }
        /// <summary>
        /// Empty here, while Unity applies the current states to the object.
        /// </summary>
        public void Sample() { }
        /// <summary>
        /// Empty here, while Unity keeps the playback of the layer's states in step.
        /// </summary>
        public void SyncLayer(int layer) { }

        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name, m_Path, m_FullPath, m_Tag, m_Loop;
        internal float m_NormalizedTime, m_Length, m_Speed, m_SpeedMultiplier;
        internal Animator m_Animator;
        public int fullPathHash { get { return m_FullPath; } }
        public int nameHash { get { return m_Path; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return m_SpeedMultiplier; } }
        public int tagHash { get { return m_Tag; } }
        public bool loop { get { return m_Loop != 0; } }
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Name || h == m_Path || (m_Animator != null && m_Animator.EnterTriggered(h)); }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
    }




    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> m_Clips = new List<AnimationClip>();
        public AnimationClip[] animationClips { get { return m_Clips.ToArray(); } }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public int overridesCount { get { return runtimeAnimatorController != null ? runtimeAnimatorController.m_Clips.Count : 0; } }
        public AnimationClip this[string name]
        {
            get { AnimationClip c; if (m_Overrides.TryGetValue(name, out c)) return c; if (runtimeAnimatorController != null) foreach (var o in runtimeAnimatorController.m_Clips) if (o != null && o.name == name) return o; return null; }
            set { m_Overrides[name] = value; }
        }
        public AnimationClip this[AnimationClip clip] { get { return clip == null ? null : this[clip.name]; } set { if (clip != null) m_Overrides[clip.name] = value; } }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            if (runtimeAnimatorController != null) foreach (var o in runtimeAnimatorController.m_Clips) { AnimationClip c; m_Overrides.TryGetValue(o != null ? o.name : "", out c); overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(o, c)); }
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides) { foreach (var kv in overrides) this[kv.Key] = kv.Value; }
    }

    public class Avatar : Object
    {
        /// <summary>
        /// Every avatar counts as valid and human here, while Unity checks how the avatar is set
        /// up.
        /// </summary>
        public bool isValid { get { return true; } }
        public bool isHuman { get { return true; } }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, object> m_Params = new Dictionary<int, object>();
        [NonSerialized] readonly Dictionary<int, int> m_LayerState = new Dictionary<int, int>();
        [NonSerialized] readonly Dictionary<int, float> m_LayerTime = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, float> m_LayerStamp = new Dictionary<int, float>();
        [NonSerialized] readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        // Every Animator made, for the frame's tick: its default clip's events.
        static readonly List<Animator> s_All = new List<Animator>();
        bool m_EvLive; float m_EvAt, m_EvStamp;
        public Animator() { s_All.Add(this); }
        // After Update: an Animator that has become enabled and active plays its controller's default (first) clip once
        // from its start, sending the clip's events that its time has passed to its GameObject (SendMessage).
        internal static void Tick()
        {
            foreach (var a in s_All.ToArray())
            {
                if (a.m_Destroyed || a.gameObject == null) { s_All.Remove(a); continue; }
                var c = a.runtimeAnimatorController != null && a.runtimeAnimatorController.m_Clips.Count > 0 ? a.runtimeAnimatorController.m_Clips[0] : null;
                if (c == null || !a.enabled || a.gameObject.m_IsAsset || !a.gameObject.activeInHierarchy) { a.m_EvLive = false; continue; }
                if (!a.m_EvLive) { a.m_EvLive = true; a.m_EvStamp = Time.time; a.m_EvAt = -1e-4f; }
                float from = a.m_EvAt, to = Math.Min(c.length, (Time.time - a.m_EvStamp) * a.speed);
                if (to <= from) continue;
                a.m_EvAt = to;
                var evs = c.events; Array.Sort(evs, (x, y) => x.time.CompareTo(y.time));
                foreach (var ev in evs)
                {
                    if (ev.time <= from || ev.time > to || !a.fireEvents) continue;
                    object p = ev.stringParameter != "" ? ev.stringParameter : ev.floatParameter != 0 ? ev.floatParameter : ev.intParameter != 0 ? ev.intParameter : null;
                    a.gameObject.SendMessage(ev.functionName, p, ev.messageOptions);
                    if (a.m_Destroyed || a.gameObject == null) break;
                }
            }
        }
        public Avatar avatar;
        public bool applyRootMotion;
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;
        public bool keepAnimatorControllerStateOnDisable;
        public bool logWarnings = true;
        public bool fireEvents = true;
        public bool stabilizeFeet;
        public float playbackTime;
        public Vector3 rootPosition, bodyPosition;
        public Quaternion rootRotation = Quaternion.identity, bodyRotation = Quaternion.identity;
        public bool isHuman { get { return avatar != null && avatar.isHuman; } }
        /// <summary>
        /// There is no root motion here: the deltas and velocity below stay fixed at zero and
        /// identity, while Unity reports the frame's motion.
        /// </summary>
        public bool hasRootMotion { get { return false; } }
        public bool isInitialized { get { return runtimeAnimatorController != null; } }
        public bool isOptimizable { get { return false; } }
        public bool hasBoundPlayables { get { return false; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }
        public Vector3 velocity { get { return Vector3.zero; } }
        public float humanScale { get { return 1f; } }
        /// <summary>
        /// Only one layer here, while Unity counts the controller's layers.
        /// </summary>
        public int layerCount { get { return 1; } }
        public int parameterCount { get { return m_Params.Count; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        T Get<T>(int id) { object o; return m_Params.TryGetValue(id, out o) && o is T t ? t : default(T); }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetFloat(string name, float value) { m_Params[StringToHash(name)] = value; }
        /// <summary>
        /// The damping is ignored and the value is set at once, while Unity moves toward it over
        /// dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value) { m_Params[id] = value; }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { m_Params[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetInteger(string name, int value) { m_Params[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Params[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetBool(string name, bool value) { m_Params[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Params[id] = value; }
        /// <summary>
        /// No transitions consume a trigger here, so it stays set until ResetTrigger, or an IsName
        /// check through EnterTriggered, removes it.
        /// </summary>
        public void SetTrigger(string name) { m_Params[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Params[id] = true; }
        public void ResetTrigger(string name) { m_Params.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { m_Params.Remove(id); }
        public bool IsParameterControlledByCurve(string name) { return false; }
        // No controller's transitions here: a set trigger that the code asks about as a state (IsName) enters that state.
        internal bool EnterTriggered(int id) { if (!GetBool(id)) return false; m_Params.Remove(id); Play(id, 0, 0f); return true; }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            int l = layer < 0 ? 0 : layer;
            m_LayerState[l] = stateNameHash;
            m_LayerTime[l] = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime; m_LayerStamp[l] = Time.time;
        }
        public void PlayInFixedTime(string stateName) { Play(stateName); }
        public void PlayInFixedTime(string stateName, int layer) { Play(stateName, layer); }
        /// <summary>
        /// fixedTime is ignored, so the state starts from its beginning, while Unity starts it that
        /// many seconds in.
        /// </summary>
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Play(stateName, layer); }
        /// <summary>
        /// No transition is blended here: each CrossFade overload plays the state at once, with an
        /// offset only where a normalizedTimeOffset is passed.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, normalizedTimeOffset); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration) { Play(stateHashName); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer) { Play(stateHashName, layer); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateHashName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer, float fixedTimeOffset) { Play(stateName, layer); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            int h; m_LayerState.TryGetValue(layerIndex, out h);
            float t, st; m_LayerTime.TryGetValue(layerIndex, out t); if (m_LayerStamp.TryGetValue(layerIndex, out st)) t += (Time.time - st) * speed;
            // The length is fixed at 1, so normalizedTime is the time given to Play plus elapsed
            // seconds times speed. For example, a state played at 0 with speed 2 reads 3 after 1.5
            // s, whatever its clip's length; Unity measures it in lengths of the state.
            return new AnimatorStateInfo { m_Name = h, m_Path = h, m_FullPath = h, m_NormalizedTime = t, m_Length = 1f, m_Speed = speed, m_SpeedMultiplier = 1f, m_Animator = this };
        }
        /// <summary>
        /// Always an empty state, and IsInTransition is always false, since no transitions run
        /// here, whereas Unity reports the state being blended in.
        /// </summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        /// <summary>
        /// Every state counts as present here, whereas Unity looks for it in the controller.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) { return true; }
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex; }
        /// <summary>
        /// Only "Base Layer" gives an index, while Unity also finds the controller's other layers
        /// by name.
        /// </summary>
        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
        public float GetLayerWeight(int layerIndex) { float w; return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
        public void Rebind() { m_LayerState.Clear(); m_LayerTime.Clear(); m_LayerStamp.Clear(); }
        /// <summary>
        /// Only advances the stored layer times; nothing is evaluated or posed, unlike Unity.
        /// </summary>
        public void Update(float deltaTime) { foreach (var k in new List<int>(m_LayerTime.Keys)) m_LayerTime[k] += deltaTime * speed; }
        /// <summary>
        /// Both are empty here, while Unity writes the default values to the bound properties and
        /// applies root motion.
        /// </summary>
        public void WriteDefaultValues() { }
        public void ApplyBuiltinRootMotion() { }
    }



    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        public Color Evaluate(float time)
        {
            Color c = Color.white; float a = 1f;
            if (colorKeys != null && colorKeys.Length > 0)
            {
                c = colorKeys[0].color;
                for (int i = 0; i < colorKeys.Length - 1; i++)
                    if (time >= colorKeys[i].time && time <= colorKeys[i + 1].time) { float d = colorKeys[i + 1].time - colorKeys[i].time; c = Color.Lerp(colorKeys[i].color, colorKeys[i + 1].color, d <= 0 ? 1 : (time - colorKeys[i].time) / d); break; }
                    else if (time > colorKeys[i + 1].time) c = colorKeys[i + 1].color;
            }
            if (alphaKeys != null && alphaKeys.Length > 0)
            {
                a = alphaKeys[0].alpha;
                for (int i = 0; i < alphaKeys.Length - 1; i++)
                    if (time >= alphaKeys[i].time && time <= alphaKeys[i + 1].time) { float d = alphaKeys[i + 1].time - alphaKeys[i].time; a = alphaKeys[i].alpha + (alphaKeys[i + 1].alpha - alphaKeys[i].alpha) * (d <= 0 ? 1 : (time - alphaKeys[i].time) / d); break; }
                    else if (time > alphaKeys[i + 1].time) a = alphaKeys[i + 1].alpha;
            }
            c.a = a;
            return c;
        }
    }
    public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
}
