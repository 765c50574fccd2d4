/*
 * Converts voice samples to 16-bit little-endian PCM bytes and back, two bytes per sample. Samples
 * are first clamped to -1..1, so 1.0 becomes 32767 and -1.0 becomes -32767.
 */
using System;

// The voice codec: float samples as 16-bit little-endian PCM.
[Serializable]
public class AudioDecoder
{
    public byte[] CompressAudioData(float[] samples)
    {
        byte[] data = new byte[samples.Length * 2];
        for (int i = 0; i < samples.Length; i++)
        {
            short s = (short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
            data[i * 2] = (byte)s;
            data[i * 2 + 1] = (byte)(s >> 8);
        }
        return data;
    }

    public float[] DecompressAudioData(byte[] data)
    {
        // An odd trailing byte is dropped by the integer division.
        float[] samples = new float[data.Length / 2];
        for (int i = 0; i < samples.Length; i++)
        {
            samples[i] = (short)(data[i * 2] | (data[i * 2 + 1] << 8)) / (float)short.MaxValue;
        }
        return samples;
    }
}
