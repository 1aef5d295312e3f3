/*
 * Loads one wav file into a SoundEffect and plays it at the stored volume with no pitch or pan
 * change. Each Play starts a new fire-and-forget playback.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace GARVALIX
{
    /// <summary>
    /// 効果音。wavファイルを読み込み、指定した音量で鳴らす。
    /// </summary>
    public class Sound : IDisposable
    {
        private SoundEffect Effect = null;
        private float Volume = 1.0f;

        public Sound(string wavpath, float volume)
        {
            Effect = SoundEffect.FromFile(wavpath);
            Volume = volume;
        }

        public void Play()
        {
            Effect.Play(Volume, 0f, 0f);
        }

        public void Dispose()
        {
            if (Effect != null) Effect.Dispose();
            Effect = null;
        }

        public void End()
        {
            Dispose();
        }
    }
}
