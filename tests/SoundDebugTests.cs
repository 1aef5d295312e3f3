/*
 * Checks audio and the map overlay. One test walks every MUSIC_TYPE, checking the file path and
 * that volume starts at zero and rises, then plays every sound effect, passing if none throws. The
 * other reads one frame's draw list to check the red position text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARVALIX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace CL15.Tests
{
    [Collection("Game")]
    public class SoundDebugTests
    {
        readonly GameFixture G;
        public SoundDebugTests(GameFixture g) { G = g; }

        [Fact]
        public void ScreensRequestTheirMusicWithFadeInAndEveryEffectPlays()
        {
            // コーヒーブレイクに入ると、その曲がフェードインで鳴り始める
            CoffeeTests.ToCoffee(G);
            Assert.Equal("data/bgm/tw078.mp3", G.Get(() => GV.P_Music.CurFilePath));

            // Indexed by (int)t, so this order must match MUSIC_TYPE's value order from zero.
            string[] files = { "tw077", "c10", "tw078", "c8", "harunoizanai", "summer_in_the_island", "tomorrow", "evening", "pureness" };
            foreach (CL15MusicContoroler.MUSIC_TYPE t in Enum.GetValues(typeof(CL15MusicContoroler.MUSIC_TYPE)))
            {
                G.Run(() => CL15G.Music.Play(t, true));
                string path = G.Get(() => GV.P_Music.CurFilePath);
                Assert.Equal("data/bgm/" + files[(int)t] + ".mp3", path);
                Assert.True(File.Exists(path));
                // With fade set, the instance starts silent; three frames later it must be
                // audible.
                Assert.Equal(0f, G.Get(() => ((SoundEffectInstance)CoffeeTests.Field(GV.P_Music, "Instance")).Volume));
                G.Frame(3);
                Assert.True(G.Get(() => ((SoundEffectInstance)CoffeeTests.Field(GV.P_Music, "Instance")).Volume) > 0f);
            }

            G.Run(() =>
            {
                CL15SoundControler s = CL15G.Sound;
                // Plays the attack sound for each unit index counted by GetDataNum.
                for (int u = 0; u < CL15D.GetDataNum(CL15D.FORMAT.UNIT, 0); u++) s.Play_BattleAttack(u);
                foreach (CL15SoundControler.SLG_SOUND t in Enum.GetValues(typeof(CL15SoundControler.SLG_SOUND))) s.Play_SLGSound(t);
                foreach (CL15SoundControler.COFFEE_SOUND t in Enum.GetValues(typeof(CL15SoundControler.COFFEE_SOUND))) s.Play_CofeeSound(t);
                foreach (CL15SoundControler.SYSTEM_SOUND t in Enum.GetValues(typeof(CL15SoundControler.SYSTEM_SOUND))) s.Play_SystemSound(t);
                // Leaves title music playing without fade once the loop is done.
                CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.TITLE, false);
            });
        }

        [Fact]
        public void MapGameDrawsItsPositionInRedOverTheScreen()
        {
            CoffeeTests.ToMapGame(G);
            // Built the same way as the drawn text, one draw per character: X=3, Y=5 gives seven
            // characters, so seven red draws.
            string mes = G.Get(() => "Ｘ：" + GameG_CL15.MapMove.X + "、Ｙ：" + GameG_CL15.MapMove.Y);
            List<Tex2D.DrawParam> d = CoffeeTests.FrameDraws(G);

            // 最後に描かれるのが赤い文字で、左上から1文字ずつ並ぶ
            List<Tex2D.DrawParam> red = d.GetRange(d.Count - mes.Length, mes.Length);
            Assert.All(red, p => Assert.Equal(Color.Red, p.TexColor));
            Assert.Equal(new Vector2(0, 0), red[0].DrawStartPosi);
            // No other draw in the frame may be red.
            Assert.Equal(mes.Length, d.FindAll(p => p.TexColor == Color.Red).Count);
        }
    }
}
