// Stands in for the Unity engine (UnityEngine, UnityEngine.Audio): AudioSource, AudioClip, AudioListener, AudioSettings, AudioMixer. Nothing is heard; a playing source's time runs with game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Audio is simulated without sound: sources track a playback position from game time, clips
    /// keep samples in a float array, and output, spectrum and mixer queries return zeros, empty
    /// arrays or stored values.
    /// </summary>
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

    public sealed class AudioClip : Object
    {
        float[] m_Data;
        float m_Length = -1f;
        // A blank (placeholder) clip has no samples: its length comes from the optional data file
        // assets/audio_clips.txt (lines: `<clip name> <seconds>`), else 0 (unknown).
        public float length { get { return m_Length >= 0 ? m_Length : KnownLength(name); } internal set { m_Length = value; } }
        static Dictionary<string, float> s_Lengths;
        /// <summary>
        /// The data file is read once and cached, even if missing or unreadable; the last token is
        /// the length, so "big boom 1.5" maps "big boom" to 1.5, matched case-insensitively.
        /// </summary>
        static float KnownLength(string clipName)
        {
            if (s_Lengths == null)
            {
                s_Lengths = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
                try
                {
                    string f = System.IO.Path.Combine(PlayerLoopDriver.AssetsRoot ?? "", "audio_clips.txt");
                    if (System.IO.File.Exists(f))
                        foreach (var line in System.IO.File.ReadAllLines(f))
                        {
                            var p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                            float v;
                            if (p.Length >= 2 && !p[0].StartsWith("#") && float.TryParse(p[p.Length - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
                                s_Lengths[string.Join(" ", p, 0, p.Length - 1)] = v;
                        }
                }
                catch (Exception) { }
            }
            float len;
            return clipName != null && s_Lengths.TryGetValue(clipName, out len) ? len : 0f;
        }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 2;
        public int frequency { get; internal set; } = 44100;
        public bool isReadyToPlay { get { return true; } }
        public bool preloadAudioData { get { return true; } }
        public bool ambisonic { get { return false; } }
        public bool loadInBackground { get { return false; } }
        public AudioClip() { }
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return Create(name, lengthSamples, channels, frequency, stream, null, null); }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback) { return Create(name, lengthSamples, channels, frequency, stream, pcmreadercallback, null); }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
        {
            var c = new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
            c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            c.m_Data = new float[Math.Max(0, lengthSamples * channels)];
            return c;
        }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Data == null) { Array.Clear(data, 0, data.Length); return true; }
            for (int i = 0; i < data.Length; i++) { int k = offsetSamples * channels + i; data[i] = k < m_Data.Length ? m_Data[k] : 0f; }
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data == null) m_Data = new float[Math.Max(0, samples * channels)];
            for (int i = 0; i < data.Length; i++) { int k = offsetSamples * channels + i; if (k < m_Data.Length) m_Data[k] = data[i]; }
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing, m_Paused;
        float m_Offset, m_Stamp;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool ignoreListenerPause;
        public bool ignoreListenerVolume;
        public bool bypassEffects, bypassListenerEffects, bypassReverbZones;
        public bool spatialize;
        public float spatialBlend;
        public float panStereo;
        public float spread;
        public float dopplerLevel = 1f;
        public float reverbZoneMix = 1f;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public int priority = 128;
        public AudioRolloffMode rolloffMode;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        float Length { get { return m_Clip != null ? m_Clip.length : 0f; } }
        float Raw { get { return m_Playing && !m_Paused ? m_Offset + (Time.time - m_Stamp) * Math.Abs(pitch) : m_Offset; } }

        // Playback position: runs with game time while playing; a non-looping source stops at the clip's end.
        public float time
        {
            get
            {
                float t = Raw, len = Length;
                if (len <= 0) return t; // unknown length (blank clip): runs on
                if (loop) return t % len;
                if (t >= len) { if (m_Playing) { m_Playing = false; m_Offset = 0f; } return m_Playing ? len : 0f; }
                return t;
            }
            set { m_Offset = Math.Max(0f, value); m_Stamp = Time.time; }
        }
        public int timeSamples { get { return m_Clip != null ? (int)(time * m_Clip.frequency) : 0; } set { if (m_Clip != null && m_Clip.frequency > 0) time = (float)value / m_Clip.frequency; } }
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused) return false;
                if (!loop && Length > 0 && Raw >= Length) { m_Playing = false; m_Offset = 0f; return false; }
                return m_Clip != null || Length > 0;
            }
        }
        public bool isVirtual { get { return false; } }

        public void Play() { if (m_Clip == null) return; m_Playing = true; m_Paused = false; m_Offset = 0f; m_Stamp = Time.time; }
        /// <summary>
        /// The delay is ignored and playback starts at once, unlike Unity, which starts after the
        /// delay.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayScheduled(double time) { Play(); }
        public void SetScheduledStartTime(double time) { }
        public void SetScheduledEndTime(double time) { }
        public void Stop() { m_Playing = false; m_Paused = false; m_Offset = 0f; }
        public void Pause() { if (m_Playing && !m_Paused) { m_Offset = Raw; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { m_Paused = false; m_Stamp = Time.time; } }
        /// <summary>
        /// Plays nothing and leaves isPlaying and time unchanged, whereas Unity plays the clip
        /// alongside the current one.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        /// <summary>
        /// Always zeros, unlike Unity, which returns the samples currently being played.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
        public static void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
    }



    public sealed class AudioSettings
    {
        /// <summary>
        /// Follows real time since startup, not Unity's count of samples the audio system has
        /// processed.
        /// </summary>
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
        public static int outputSampleRate = 44100;
        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);
        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged;
    }

}

namespace UnityEngine.Audio
{

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup;
        /// <summary>
        /// Any name is accepted and true is always returned, whereas Unity returns false for a
        /// parameter that is not exposed.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Params.TryGetValue(name, out value); }
        public bool ClearFloat(string name) { return m_Params.Remove(name); }
        /// <summary>
        /// Always empty, unlike Unity, which returns the groups matching the path.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }
    }

    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; internal set; } }

}
