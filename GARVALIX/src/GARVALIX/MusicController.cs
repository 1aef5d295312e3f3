/*
 * Decodes a whole mp3 into memory, converts it to 16-bit little-endian PCM for a SoundEffect, and
 * plays one looped instance, replacing any earlier track. When fade-in is requested, Calc raises
 * the volume from 0 to 1 over FadeInTime seconds.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using NLayer;

namespace GARVALIX
{
    /// <summary>
    /// BGM。mp3 を NLayer でデコードしてループ再生する。新しい曲は前の曲と入れ替わる。
    /// </summary>
    public class MusicController : IDisposable
    {
        public string CurFilePath = "";
        private SoundEffect Music = null;
        private SoundEffectInstance Instance = null;
        private bool IsFadeIn = false;
        //フェードインにかける秒数
        private const float FadeInTime = 1.0f;

        public void SetDataAndPlay(string path, bool isfadein)
        {
            // Dispose first frees the previous instance and sound, which also stops them, so only
            // one track exists at a time.
            Dispose();
            CurFilePath = path;

            MpegFile mp3 = new MpegFile(path);
            float[] samples = new float[mp3.Length / sizeof(float) + mp3.Channels];
            // num, the count of floats actually read, sets the PCM length rather than the buffer
            // size.
            int num = mp3.ReadSamples(samples, 0, samples.Length);
            byte[] pcm = new byte[num * 2];
            for (int i = 0; i < num; i++)
            {
                // Each float is clamped to -1 to 1, scaled to a short and stored low byte first.
                // For example, 0.5f gives 16383, stored as 0xFF then 0x3F.
                short s = (short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
                pcm[i * 2] = (byte)s;
                pcm[i * 2 + 1] = (byte)(s >> 8);
            }
            // The length is trimmed to whole sample frames. With 2 channels a frame is 4 bytes, so
            // 10 bytes become 8.
            Music = new SoundEffect(pcm, 0, pcm.Length - pcm.Length % (2 * mp3.Channels), mp3.SampleRate, (AudioChannels)mp3.Channels, 0, 0);
            mp3.Dispose();

            Instance = Music.CreateInstance();
            Instance.IsLooped = true;
            IsFadeIn = isfadein;
            Instance.Volume = isfadein ? 0f : 1f;
            Instance.Play();
        }

        /// <summary>
        /// 毎フレーム TaskManager.Loop から呼ばれ、フェードイン中なら音量を上げる。
        /// </summary>
        public void Calc()
        {
            if (Instance == null || !IsFadeIn) return;
            // At 60 fps each call adds about 1/60, so the track reaches full volume after about
            // one second.
            float v = Instance.Volume + GV.P_Timer.GetDeltaTime() / FadeInTime;
            if (v >= 1f)
            {
                v = 1f;
                IsFadeIn = false;
            }
            Instance.Volume = v;
        }

        public void Dispose()
        {
            if (Instance != null) Instance.Dispose();
            if (Music != null) Music.Dispose();
            Instance = null;
            Music = null;
        }

        public void End()
        {
            Dispose();
        }
    }
}
