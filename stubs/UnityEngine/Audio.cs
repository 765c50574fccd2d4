// Stand-in for the Unity engine's audio (AudioSource, AudioClip, Microphone): samples and values are kept, nothing is played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;
        int channels_;
        int frequency_;

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, stream);
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, data = new float[lengthSamples * channels], channels_ = channels, frequency_ = frequency };
        }

        public int samples
        {
            get { return channels_ == 0 ? 0 : data.Length / channels_; }
        }

        public int channels
        {
            get { return channels_; }
        }

        public int frequency
        {
            get { return frequency_; }
        }

        public float length
        {
            get { return frequency_ == 0 ? 0 : (float)samples / frequency_; }
        }

        public bool SetData(float[] values, int offsetSamples)
        {
            int at = offsetSamples * channels_;
            for (int i = 0; i < values.Length && data.Length > 0; i++)
            {
                data[(at + i) % data.Length] = values[i];
            }
            return true;
        }

        public bool GetData(float[] values, int offsetSamples)
        {
            int at = offsetSamples * channels_;
            for (int i = 0; i < values.Length && data.Length > 0; i++)
            {
                values[i] = data[(at + i) % data.Length];
            }
            return true;
        }
    }

    // Plays by game time: a clip that does not loop stops after its length.
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float startTime;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public int timeSamples
        {
            get
            {
                if (!isPlaying)
                {
                    return 0;
                }
                int s = (int)((Time.time - startTime) * clip.frequency);
                return clip.samples == 0 ? 0 : s % clip.samples;
            }
            set { startTime = clip == null || clip.frequency == 0 ? Time.time : Time.time - (float)value / clip.frequency; }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// This plays nothing and leaves isPlaying unchanged, whereas Unity plays the clip once
        /// over whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
        }
    }

    // One microphone, which hears what Speak gives it (silence otherwise): as game time passes, the looping
    // recording clip takes the heard samples at the frequency asked.
    public static class Microphone
    {
        static string recording;
        static float startTime;
        static AudioClip clip;
        static int recorded;
        static readonly Queue<float> heard = new Queue<float>();

        public static string[] devices
        {
            get { return new[] { "Microphone" }; }
        }

        public static void Speak(float[] samples)
        {
            foreach (float s in samples)
            {
                heard.Enqueue(s);
            }
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = deviceName ?? string.Empty;
            startTime = Time.time;
            recorded = 0;
            heard.Clear();
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            return clip;
        }

        public static void End(string deviceName)
        {
            // deviceName is ignored, as in IsRecording and GetPosition: there is only one
            // microphone, so this ends any recording.
            recording = null;
        }

        public static bool IsRecording(string deviceName)
        {
            return recording != null;
        }

        public static int GetPosition(string deviceName)
        {
            if (recording == null || clip == null || clip.samples == 0)
            {
                return 0;
            }
            int position = (int)((Time.time - startTime) * clip.frequency) % clip.samples;
            float[] taken = new float[(position - recorded + clip.samples) % clip.samples];
            for (int i = 0; i < taken.Length && heard.Count > 0; i++)
            {
                taken[i] = heard.Dequeue();
            }
            clip.SetData(taken, recorded);
            recorded = position;
            return position;
        }
    }
}
