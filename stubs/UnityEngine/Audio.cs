// Stand-in for Unity's audio: AudioSource records what plays (isPlaying for the clip's length),
// AudioClip holds real samples, AudioMixer stores its parameters, and Microphone is a device whose
// input is a 16-bit PCM WAV file that the host names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>What the game played, for the host and the tests to read.</summary>
    public static class AudioLog
    {
        public static readonly List<string> Played = new List<string>();
        internal static void Record(AudioSource s, AudioClip c) { if (c != null) Played.Add(c.name); }
    }

    public class AudioClip : Object
    {
        internal float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency == 0 ? 0 : (float)samples / frequency;
        /// <summary>
        /// Fixed at false here, where Unity reports the clip's Load In Background import setting.
        /// </summary>
        public bool loadInBackground => false;

        /// <summary>A clip with no sound of the given length, as the placeholder for missing audio.</summary>
        public static AudioClip Blank(string name, float seconds) => Create(name, (int)(seconds * 44100), 1, 44100, false);

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool GetData(float[] target, int offsetSamples)
        {
            if (data.Length == 0) return false;
            for (int i = 0; i < target.Length; i++) target[i] = data[(offsetSamples * channels + i) % data.Length];
            return true;
        }

        public bool SetData(float[] source, int offsetSamples)
        {
            if (data.Length == 0) return false;
            for (int i = 0; i < source.Length; i++) data[(offsetSamples * channels + i) % data.Length] = source[i];
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        float startedAt = float.NegativeInfinity, playLength;
        bool paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// The setter ignores the value, so playback cannot be moved; Unity's setter seeks to that
        /// time in the clip.
        /// </summary>
        public float time { get => isPlaying ? (Time.time - startedAt) * Math.Abs(pitch) : 0; set { } }
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public int priority { get; set; }

        public bool isPlaying => !paused && (loop && !float.IsNegativeInfinity(startedAt) || Time.time < startedAt + playLength);

        void Start(AudioClip c, float delay)
        {
            startedAt = Time.time + delay;
            playLength = c == null || pitch == 0 ? 0 : c.length / Math.Abs(pitch);
            paused = false;
            AudioLog.Record(this, c);
        }

        public void Play() => Start(clip, 0);
        public void Play(ulong delay) => Start(clip, delay / 44100f);
        public void PlayDelayed(float delay) => Start(clip, delay);
        /// <summary>
        /// Both PlayOneShot forms only record the clip's name, and volumeScale is ignored; Unity
        /// plays the clip over the source, scaled by volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip c) => AudioLog.Record(this, c);
        public void PlayOneShot(AudioClip c, float volumeScale) => AudioLog.Record(this, c);
        public void Stop() { startedAt = float.NegativeInfinity; playLength = 0; paused = false; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) => AudioLog.Record(null, c);
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public static class Microphone
    {
        /// <summary>The WAV file the stand-in device reads; the host names it. Without one it hears silence.</summary>
        public static string InputFile;
        static AudioClip recording;
        static float startedAt;
        static bool looping;

        /// <summary>
        /// One fixed device name, where Unity lists the microphones the system has.
        /// </summary>
        public static string[] devices => new[] { "Stand-in microphone" };
        public static bool IsRecording(string device) => recording != null;

        public static AudioClip Start(string device, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            float[] input = ReadWav(InputFile, frequency);
            recording.SetData(input.Length > recording.samples ? input[..recording.samples] : input, 0);
            startedAt = Time.realtimeSinceStartup;
            looping = loop;
            return recording;
        }

        public static int GetPosition(string device)
        {
            if (recording == null) return 0;
            int position = (int)((Time.realtimeSinceStartup - startedAt) * recording.frequency);
            return looping ? position % recording.samples : Math.Min(position, recording.samples);
        }

        public static void End(string device) => recording = null;

        // 16-bit PCM mono or stereo, taken to one channel and resampled to the wanted rate.
        static float[] ReadWav(string path, int frequency)
        {
            if (path == null || !File.Exists(path)) return new float[0];
            byte[] b = File.ReadAllBytes(path);
            int channels = 1, rate = frequency, pos = 12;
            while (pos + 8 <= b.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
                int size = BitConverter.ToInt32(b, pos + 4);
                if (id == "fmt ") { channels = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); }
                if (id == "data")
                {
                    int count = Math.Min(size, b.Length - pos - 8) / 2 / channels;
                    int outCount = (int)((long)count * frequency / rate);
                    var result = new float[outCount];
                    for (int i = 0; i < outCount; i++)
                    {
                        int src = (int)((long)i * rate / frequency);
                        result[i] = BitConverter.ToInt16(b, pos + 8 + src * channels * 2) / 32768f;
                    }
                    return result;
                }
                pos += 8 + size + (size & 1);
            }
            return new float[0];
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : UnityEngine.Object
    {
        /// <summary>The asset's own values, which the host gives; SetFloat overrides one until ClearFloat.</summary>
        public readonly System.Collections.Generic.Dictionary<string, float> defaults = new System.Collections.Generic.Dictionary<string, float>();
        readonly System.Collections.Generic.Dictionary<string, float> values = new System.Collections.Generic.Dictionary<string, float>();
        /// <summary>
        /// Stores any name and returns true, where Unity's returns false when the mixer exposes no
        /// parameter by that name.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value) || defaults.TryGetValue(name, out value);
        public bool ClearFloat(string name) => values.Remove(name);
    }

    public class AudioMixerGroup : UnityEngine.Object { }
}
