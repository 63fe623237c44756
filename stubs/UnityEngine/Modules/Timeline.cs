// Stands in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline, UnityEngine.Video): PlayableDirector, PlayableAsset/Binding, TimelineAsset/TrackAsset/TimelineClip (a TimelineAsset loads its tracks and clips from the JSON list m_TrackData), VideoPlayer. Directors keep their bindings and a play state whose time runs with game time; nothing is evaluated or shown.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

    public struct Playable
    {
        public static Playable Null { get { return new Playable(); } }
        /// <summary>
        /// Every Playable reports invalid in this stub, unlike Unity, where a Playable that holds a
        /// live graph handle is valid.
        /// </summary>
        public bool IsValid() { return false; }
    }

    public struct PlayableBinding
    {
        public static readonly PlayableBinding[] None = new PlayableBinding[0];
        public static readonly double DefaultDuration = double.PositiveInfinity;
        public string streamName { get; set; }
        public Object sourceObject { get; set; }
        public Type outputTargetType { get; internal set; }
        public PlayableBinding(string streamName, Object sourceObject, Type outputTargetType) : this() { this.streamName = streamName; this.sourceObject = sourceObject; this.outputTargetType = outputTargetType; }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get { return PlayableBinding.DefaultDuration; } }
        public virtual IEnumerable<PlayableBinding> outputs { get { return PlayableBinding.None; } }
    }

    public class PlayableDirector : Behaviour
    {
        [NonSerialized] readonly Dictionary<Object, Object> m_Bindings = new Dictionary<Object, Object>();
        PlayState m_State = PlayState.Paused;
        bool m_Started;
        double m_Offset;
        float m_Stamp;
        public PlayableAsset playableAsset;
        public DirectorWrapMode extrapolationMode = DirectorWrapMode.Hold;
        public bool playOnAwake = true;
        public double initialTime;
        public double duration { get { var d = playableAsset != null ? playableAsset.duration : 0; return double.IsInfinity(d) ? 0 : d; } }
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        double Raw { get { return m_State == PlayState.Playing ? m_Offset + (Time.time - m_Stamp) : m_Offset; } }
        // Time runs with game time while playing; at the end it holds, loops, or stops (None), as the wrap mode says.
        public double time
        {
            get
            {
                double t = Raw, d = duration;
                if (m_State != PlayState.Playing || d <= 0 || t < d) return t;
                if (extrapolationMode == DirectorWrapMode.Loop) return t % d;
                if (extrapolationMode == DirectorWrapMode.None) { StopInternal(); return 0; }
                return d;
            }
            set { m_Offset = value; m_Stamp = Time.time; }
        }
        public PlayState state { get { _ = time; return m_State; } }

        public void Play() { if (!m_Started) { m_Offset = initialTime; m_Started = true; } m_Stamp = Time.time; m_State = PlayState.Playing; if (played != null) played(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Play(PlayableAsset asset, DirectorWrapMode mode) { playableAsset = asset; extrapolationMode = mode; Play(); }
        public void Pause() { if (m_State == PlayState.Playing) { m_Offset = Raw; m_State = PlayState.Paused; if (paused != null) paused(this); } }
        public void Resume() { if (m_Started && m_State != PlayState.Playing) { m_Stamp = Time.time; m_State = PlayState.Playing; } }
        public void Stop() { StopInternal(); }
        void StopInternal() { bool was = m_Started; m_State = PlayState.Paused; m_Started = false; m_Offset = 0; if (was && stopped != null) stopped(this); }
        /// <summary>
        /// Evaluate, DeferredEvaluate and RebuildGraph do nothing in this stub, unlike Unity, which
        /// evaluates or rebuilds the playable graph and applies the result to bound objects; only
        /// the director's clock and bindings change here.
        /// </summary>
        public void Evaluate() { }
        public void DeferredEvaluate() { }
        public void RebuildGraph() { }
        public void SetGenericBinding(Object key, Object value) { if (key != null) m_Bindings[key] = value; }
        public Object GetGenericBinding(Object key) { Object v; return key != null && m_Bindings.TryGetValue(key, out v) ? v : null; }
        public void ClearGenericBinding(Object key) { if (key != null) m_Bindings.Remove(key); }
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public class TimelineClip
    {
        public string displayName { get; set; } = "";
        public double start { get; set; }
        public double duration { get; set; }
        public double end { get { return start + duration; } }
        public double clipIn { get; set; }
        public double timeScale { get; set; } = 1;
        public double easeInDuration { get; set; }
        public double easeOutDuration { get; set; }
        public Object asset { get; set; }
        public TrackAsset parentTrack { get; set; }
        public AnimationClip animationClip { get { return asset as AnimationClip; } }
        public double ToLocalTime(double time) { return (time - start) * timeScale + clipIn; }
        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true when the time lies in the
        /// clip's pre- or post-extrapolation region.
        /// </summary>
        public bool IsExtrapolatedTime(double sequenceTime) { return false; }
        public override string ToString() { return displayName; }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> m_Clips = new List<TimelineClip>();
        internal readonly List<TrackAsset> m_Children = new List<TrackAsset>();
        public bool muted { get; set; }
        public bool locked { get; set; }
        public bool isEmpty { get { return m_Clips.Count == 0; } }
        public bool isSubTrack { get { return parent is TrackAsset; } }
        public PlayableAsset parent { get; internal set; }
        public TimelineAsset timelineAsset { get { var p = parent; while (p is TrackAsset t) p = t.parent; return p as TimelineAsset; } }
        public double start { get { double s = double.MaxValue; foreach (var c in m_Clips) s = Math.Min(s, c.start); return m_Clips.Count == 0 ? 0 : s; } }
        public double end { get { double e = 0; foreach (var c in m_Clips) e = Math.Max(e, c.end); return e; } }
        public override double duration { get { return end - start; } }
        public override IEnumerable<PlayableBinding> outputs { get { yield return new PlayableBinding(name, this, typeof(Object)); } }
        public IEnumerable<TimelineClip> GetClips() { return m_Clips.ToArray(); }
        public IEnumerable<TrackAsset> GetChildTracks() { return m_Children.ToArray(); }
        public TimelineClip CreateDefaultClip() { var c = new TimelineClip { parentTrack = this, duration = 5 }; m_Clips.Add(c); return c; }
        public bool DeleteClip(TimelineClip clip) { return m_Clips.Remove(clip); }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which counts the markers placed on the track.
        /// </summary>
        public int GetMarkerCount() { return 0; }
    }

    public class TimelineAsset : PlayableAsset
    {
        public enum DurationMode { BasedOnClips = 0, FixedLength = 1 }
        readonly List<TrackAsset> m_Tracks = new List<TrackAsset>();
        // A timeline's tracks and clips as its asset file lists them (the tracks are made from them once).
        [Serializable] public class TrackData { public string type = ""; public string name = ""; public List<ClipData> clips = new List<ClipData>(); }
        [Serializable] public class ClipData { public string displayName = ""; public double start; public double duration; }
        [SerializeField] List<TrackData> m_TrackData = new List<TrackData>();
        void MakeTracks()
        {
            foreach (var td in m_TrackData)
            {
                var track = CreateTrack(PlaceholderFactory.FindType(td.type), null, td.name);
                foreach (var cd in td.clips) track.m_Clips.Add(new TimelineClip { displayName = cd.displayName, start = cd.start, duration = cd.duration, parentTrack = track });
            }
            m_TrackData.Clear();
        }
        public DurationMode durationMode;
        public double fixedDuration;
        public double frameRate { get; set; } = 60;
        public override double duration { get { if (durationMode == DurationMode.FixedLength) return fixedDuration; double d = 0; foreach (var t in GetOutputTracks()) d = Math.Max(d, t.end); return d; } }
        public int rootTrackCount { get { return m_Tracks.Count; } }
        public int outputTrackCount { get { int n = 0; foreach (var t in GetOutputTracks()) n++; return n; } }
        public override IEnumerable<PlayableBinding> outputs { get { foreach (var t in GetOutputTracks()) foreach (var b in t.outputs) yield return b; } }
        public IEnumerable<TrackAsset> GetRootTracks() { MakeTracks(); return m_Tracks.ToArray(); }
        public TrackAsset GetRootTrack(int index) { return m_Tracks[index]; }
        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            MakeTracks();
            var all = new List<TrackAsset>();
            var stack = new Stack<TrackAsset>(); for (int i = m_Tracks.Count - 1; i >= 0; i--) stack.Push(m_Tracks[i]);
            while (stack.Count > 0) { var t = stack.Pop(); all.Add(t); for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]); }
            return all;
        }
        public TrackAsset GetOutputTrack(int index) { int i = 0; foreach (var t in GetOutputTracks()) if (i++ == index) return t; return null; }
        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new() { return (T)CreateTrack(typeof(T), parent, name); }
        public T CreateTrack<T>(string name) where T : TrackAsset, new() { return CreateTrack<T>(null, name); }
        public T CreateTrack<T>() where T : TrackAsset, new() { return CreateTrack<T>(null, typeof(T).Name); }
        public TrackAsset CreateTrack(Type type, TrackAsset parent, string name)
        {
            var t = (TrackAsset)Activator.CreateInstance(type);
            t.name = name;
            if (parent != null) { t.parent = parent; parent.m_Children.Add(t); } else { t.parent = this; m_Tracks.Add(t); }
            return t;
        }
        /// <summary>
        /// Only root tracks are removed in this stub; a sub-track stays in its parent's child list,
        /// unlike Unity, whose DeleteTrack also removes nested tracks.
        /// </summary>
        public bool DeleteTrack(TrackAsset track) { return m_Tracks.Remove(track); }
    }
}

namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public sealed class VideoClip : Object
    {
        public string originalPath { get; internal set; } = "";
        public ulong frameCount { get; internal set; }
        public double frameRate { get; internal set; } = 30;
        public double length { get; internal set; }
        public uint width { get; internal set; }
        public uint height { get; internal set; }
        /// <summary>
        /// Always 0 in this stub, unlike Unity, which reports the audio tracks in the clip.
        /// </summary>
        public ushort audioTrackCount { get { return 0; } }
    }

    // No video is decoded: a played clip is prepared at once and ends after its length (at once when unknown).
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event EventHandler started;
        public event ErrorEventHandler errorReceived;

        bool m_Playing, m_Paused, m_Prepared;
        double m_Offset;
        float m_Stamp;
        public VideoSource source;
        public string url = "";
        public VideoClip clip;
        public VideoRenderMode renderMode;
        public Camera targetCamera;
        public RenderTexture targetTexture;
        public Renderer targetMaterialRenderer;
        public string targetMaterialProperty = "_MainTex";
        public float targetCameraAlpha = 1f;
        public bool playOnAwake = true;
        public bool waitForFirstFrame = true;
        public bool isLooping;
        public bool skipOnDrop = true;
        public float playbackSpeed = 1f;
        public bool sendFrameReadyEvents;
        public ushort controlledAudioTrackCount;
        public Texture texture { get { return targetTexture; } }
        public bool isPrepared { get { return m_Prepared; } }
        public bool canSetTime { get { return true; } }
        public bool canStep { get { return true; } }
        public bool isPaused { get { return m_Paused; } }
        public double length { get { return clip != null ? clip.length : 0; } }
        public ulong frameCount { get { return clip != null ? clip.frameCount : 0; } }
        public float frameRate { get { return clip != null ? (float)clip.frameRate : 0f; } }
        public uint width { get { return clip != null ? clip.width : 0; } }
        public uint height { get { return clip != null ? clip.height : 0; } }
        public long frame { get { return (long)(time * frameRate); } set { if (frameRate > 0) time = value / frameRate; } }
        double Raw { get { return m_Playing && !m_Paused ? m_Offset + (Time.time - m_Stamp) * playbackSpeed : m_Offset; } }
        public double time
        {
            get { double t = Raw, len = length; if (len > 0 && t >= len) { if (isLooping) return t % len; return len; } return t; }
            set { m_Offset = value; m_Stamp = Time.time; }
        }
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                // In this stub, loopPointReached fires only while isPlaying is being read past the
                // end, and never when isLooping is set. Unity raises it whenever playback reaches
                // the end, including on every loop.
                if (!isLooping && Raw >= length) { m_Playing = false; if (loopPointReached != null) loopPointReached(this); return false; }
                return true;
            }
        }
        public void Prepare() { if (m_Prepared) return; m_Prepared = true; if (prepareCompleted != null) prepareCompleted(this); }
        public void Play()
        {
            Prepare();
            if (!m_Paused) m_Offset = 0;
            m_Stamp = Time.time; m_Playing = true; m_Paused = false;
            if (started != null) started(this);
        }
        public void Pause() { if (m_Playing && !m_Paused) { m_Offset = Raw; m_Paused = true; } }
        public void Stop() { m_Playing = false; m_Paused = false; m_Offset = 0; m_Prepared = false; }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which advances playback by one frame.
        /// </summary>
        public void StepForward() { }
        /// <summary>
        /// Always null in this stub, and SetTargetAudioSource ignores its arguments, unlike Unity,
        /// which returns the audio source set for that track.
        /// </summary>
        public AudioSource GetTargetAudioSource(ushort trackIndex) { return null; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public void SetDirectAudioMute(ushort trackIndex, bool mute) { }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) { }
    }
}
