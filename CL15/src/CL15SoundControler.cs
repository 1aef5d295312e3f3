/*
 * Loads every sound effect once in the constructor and plays them by category through small
 * enum-driven methods. The Play_ methods only choose which already-created Sound object to play,
 * and several enum values share one object. End releases all sixteen of them. The fields are
 * filled only in the constructor, so the Play_ methods and End rely on it having run.
 */
using System.Text;
using Microsoft.Xna.Framework;
using GARVALIX;

namespace CL15
{
    public class CL15SoundControler
    {

        /// <summary>
        /// Each field is created once in the constructor and then shared by every enum value that
        /// maps to it in the Play_ methods below.
        /// </summary>
        public Sound Battle_Cut = null;
        public Sound Battle_Arrow = null;
        public Sound Battle_Masic = null;
        public Sound Battle_Explosion = null;
        public Sound Battle_Shoot = null;
        public Sound Battle_Beam = null;

        public Sound SLG_UnitSet = null;
        public Sound SLG_PointAttack = null;
        public Sound SLG_PointClear = null;
        public Sound SLG_LvUp = null;
        public Sound SLG_PlayerTurn = null;
        public Sound SLG_SyahonEnd = null;

        public Sound Coffee_PointSelect = null;

        public Sound System_Click = null;
        public Sound System_InterfaceClick = null;

        public Sound System_Cancel = null;

        public CL15SoundControler()
        {
            Battle_Cut = new Sound("data/sound/b/cutting_with_a_katana1.wav" , 0.5f);
            Battle_Arrow = new Sound("data/sound/b/swish1.wav" , 0.5f);
            Battle_Masic = new Sound("data/sound/b/magic1.wav" , 0.5f);
            Battle_Explosion = new Sound("data/sound/b/small_explosion1.wav" , 0.5f);
            Battle_Shoot = new Sound("data/sound/b/launcher1.wav" , 0.5f);
            Battle_Beam = new Sound("data/sound/b/magic4.wav" , 0.5f);

            SLG_PointAttack = new Sound("data/sound/cursor1.wav" , 0.5f);
            SLG_UnitSet = new Sound("data/sound/se_maoudamashii_se_switch02.wav" , 0.5f);
            SLG_PointClear = new Sound("data/sound/button16.wav" , 0.5f);
            SLG_LvUp = new Sound("data/sound/decision5.wav" , 0.5f);
            SLG_PlayerTurn = new Sound("data/sound/se_maoudamashii_system46.wav" , 0.5f);
            SLG_SyahonEnd = new Sound("data/sound/se_maoudamashii_onepoint16.wav" , 0.5f);
            
            Coffee_PointSelect = new Sound("data/sound/page09.wav" , 0.5f);

            System_Click = new Sound("data/sound/se_maoudamashii_system48.wav" , 0.5f);
            System_InterfaceClick = new Sound("data/sound/switch1.wav" , 0.5f);

            // System_Cancel is the only sound created with 0.3 as its second argument; all the
            // others use 0.5.
            System_Cancel = new Sound("data/sound/se_maoudamashii_system42.wav" , 0.3f);
        }

        /// <summary>
        /// Chooses an attack sound from a unit number. A few unit numbers are matched directly.
        /// Every other number falls back to that unit's battle-type string, read from the unit data
        /// table.
        /// </summary>
        public void Play_BattleAttack(int unit_snum)
        {
            // The explicit cases are checked before any data lookup, so these units get their
            // listed sound whatever their battle type; for example, units 10 and 12 both play
            // Battle_Explosion, and 9 and 19 both play Battle_Shoot.
            switch (unit_snum)
            {
                case 9:
                    Battle_Shoot.Play();
                    break;
                case 10:
                    Battle_Explosion.Play();
                    break;
                case 12:
                    Battle_Explosion.Play();
                    break;
                case 19:
                    Battle_Shoot.Play();
                    break;
                case 32:
                    Battle_Beam.Play();
                    break;
                default:
                    // The three string cases select Battle_Cut, Battle_Arrow and Battle_Masic; any
                    // other battle-type string plays nothing.
                    switch (CL15D.GetString(CL15D.FORMAT.UNIT , 0 , DUNIT.BATTLE_TYPE , unit_snum))
                    {
                        case "直接":
                            Battle_Cut.Play();
                            break;
                        case "間接":
                            Battle_Arrow.Play();
                            break;
                        case "魔術":
                            Battle_Masic.Play();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// The numeric values are not read by Play_SLGSound; it switches on the names only.
        /// </summary>
        public enum SLG_SOUND { UNIT_SET = 0 , MOVE = 1 , POINT_ATTACK = 2 , POINT_CLEAR = 3 , LEVEL_UP = 4 , PLAYER_TURN = 5 , SYAHON_END = 6 };

        public void Play_SLGSound(SLG_SOUND type)
        {
            switch (type)
            {
                case SLG_SOUND.POINT_ATTACK:
                    SLG_PointAttack.Play();
                    break;
                case SLG_SOUND.POINT_CLEAR:
                    SLG_PointClear.Play();
                    break;
                case SLG_SOUND.UNIT_SET:
                    SLG_UnitSet.Play();
                    break;
                case SLG_SOUND.LEVEL_UP:
                    SLG_LvUp.Play();
                    break;
                // MOVE has no field of its own and reuses SLG_UnitSet, so UNIT_SET and MOVE sound
                // identical.
                case SLG_SOUND.MOVE:
                    SLG_UnitSet.Play();
                    break;
                case SLG_SOUND.PLAYER_TURN:
                    SLG_PlayerTurn.Play();
                    break;
                case SLG_SOUND.SYAHON_END:
                    SLG_SyahonEnd.Play();
                    break;
            }
        }

        /// <summary>
        /// SELECT_CHOISE has no dedicated field; Play_CofeeSound plays SLG_LvUp for it.
        /// </summary>
        public enum COFFEE_SOUND { SELECT_POINT = 0 , SELECT_CHOISE };

        public void Play_CofeeSound(COFFEE_SOUND type)
        {
            switch (type)
            {
                case COFFEE_SOUND.SELECT_POINT:
                    Coffee_PointSelect.Play();
                    break;
                case COFFEE_SOUND.SELECT_CHOISE:
                    SLG_LvUp.Play();
                    break;
            }
        }

        public enum SYSTEM_SOUND { SYSTEM_CLICK = 0 , INTERFACE_CLICK , CANCEL }

        /// <summary>
        /// Each SYSTEM_SOUND value maps to exactly one field, so there is no sharing here, unlike
        /// the SLG and coffee methods.
        /// </summary>
        public void Play_SystemSound(SYSTEM_SOUND type)
        {
            switch (type)
            {
                case SYSTEM_SOUND.INTERFACE_CLICK:
                    System_InterfaceClick.Play();
                    break;
                case SYSTEM_SOUND.SYSTEM_CLICK:
                    System_Click.Play();
                    break;
                case SYSTEM_SOUND.CANCEL:
                    System_Cancel.Play();
                    break;
            }
        }

        /// <summary>
        /// Calls End on all sixteen Sound objects in the same grouping as the fields. Nothing sets
        /// the fields back to null, so they still refer to those objects afterwards.
        /// </summary>
        public void End()
        {
            Battle_Cut.End();
            Battle_Arrow.End();
            Battle_Masic.End();
            Battle_Explosion.End();
            Battle_Shoot.End();
            Battle_Beam.End();

            SLG_UnitSet.End();
            SLG_PointAttack.End();
            SLG_PointClear.End();
            SLG_LvUp.End();
            SLG_PlayerTurn.End();
            SLG_SyahonEnd.End();

            Coffee_PointSelect.End();

            System_Click.End();
            System_InterfaceClick.End();
            System_Cancel.End();
        }
    }
}
