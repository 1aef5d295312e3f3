/*
 * Picks a background-music file under data/bgm/ for each MUSIC_TYPE value and hands that path to
 * the shared GV.P_Music player. The chosen path is kept in CurDataPath. The player is only started
 * when its current file differs, so calling Play again with the same type leaves the running track
 * alone. End does nothing.
 */
using Microsoft.Xna.Framework;
using GARVALIX;

namespace CL15
{
    public class CL15MusicContoroler
    {
        public string CurDataPath = "";

        public CL15MusicContoroler()
        {
        }

        public enum MUSIC_TYPE { TITLE = 0 , OPENING , COFFEE , ENDING , SLG_0 , SLG_1 , SLG_2 , SLG_3 , SLG_4};

        public void Play(MUSIC_TYPE type , bool isfadein)
        {
            CurDataPath = "data/bgm/";
            switch (type)
            {
                case MUSIC_TYPE.TITLE:
                    CurDataPath += "tw077.mp3";
                    break;
                case MUSIC_TYPE.OPENING:
                    CurDataPath += "c10.mp3";
                    break;
                case MUSIC_TYPE.COFFEE:
                    CurDataPath += "tw078.mp3";
                    break;
                case MUSIC_TYPE.ENDING:
                    CurDataPath += "c8.mp3";
                    break;
                case MUSIC_TYPE.SLG_0:
                    CurDataPath += "harunoizanai.mp3";
                    break;
                case MUSIC_TYPE.SLG_1:
                    CurDataPath += "summer_in_the_island.mp3";
                    break;
                case MUSIC_TYPE.SLG_2:
                    CurDataPath += "tomorrow.mp3";
                    break;
                case MUSIC_TYPE.SLG_3:
                    CurDataPath += "evening.mp3";
                    break;
                case MUSIC_TYPE.SLG_4:
                    CurDataPath += "pureness.mp3";
                    break;
            }

            // Because the paths are compared first, screens can call Play every time they are
            // entered without the track restarting from the beginning; isfadein is passed on only
            // when a different file is started.
            if (GV.P_Music.CurFilePath != CurDataPath)
                GV.P_Music.SetDataAndPlay(CurDataPath , isfadein);
        }

        public void End()
        {

        }
    }
}
