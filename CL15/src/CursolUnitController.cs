/*
 * Tracks what the mouse cursor is carrying on the map: either a unit being set from a list, or a
 * unit being moved from a map point. SetData starts one of the two modes. DrawAndGetInput draws
 * the carried unit's mark at the cursor each frame and turns a left-button status into the
 * matching _LEAVE mode. On the next call, a _LEAVE mode resets everything to NO. The getters
 * expose the stored mode, point and list index, which remain readable during the _LEAVE frame.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using GARVALIX;

namespace CL15
{
    public class CursolUnitController
    {
        public enum TYPE { NO = 0 , SET = 1 , MOVE = 2 , SET_LEAVE = 3 , MOVE_LEAVE = 4};
        public enum UNIT_TYPE { NO = 0 , NORMAL = 1 , MAKOUSYOU = 2 };

        public enum POINT_DIRECTION { LEFT = 0 , RIGHT = 1 };

        TYPE SyoriType = TYPE.NO;

        UNIT_TYPE UnitTypeForSet = UNIT_TYPE.NO;

        int UnitNum_S_ForSet = -1;
        int UListNum_ForSet = -1;

        int PoNum = -1;
        POINT_DIRECTION PoDir = POINT_DIRECTION.LEFT;

        public CursolUnitController()
        {
        }

        /// <summary>
        /// The _LEAVE check comes first, so a _LEAVE mode lasts exactly one call. It is set in one
        /// call, reported through the getters, and cleared at the start of the next call. It is
        /// never drawn, because the switch below has no _LEAVE case.
        /// </summary>
        public void DrawAndGetInput(int x , int y)
        {
            if (SyoriType == TYPE.SET_LEAVE || SyoriType == TYPE.MOVE_LEAVE)
            {
                Init();
                SyoriType = TYPE.NO;
            }
            else if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
            {
                switch (SyoriType)
                {
                    case TYPE.MOVE:
                        SyoriType = TYPE.MOVE_LEAVE;
                        break;
                    case TYPE.SET:
                        SyoriType = TYPE.SET_LEAVE;
                        break;
                }
            }


            switch (SyoriType)
            {
                case TYPE.SET:
                    CL15G.UMark.Draw(UnitNum_S_ForSet , x , y);
                    break;
                case TYPE.MOVE:

                    // In MOVE mode the unit number is read live from the map point and side stored
                    // by SetData, so PoNum must be a valid index into GameG_CL15.MapPoList while
                    // this mode lasts.
                    CL15G.UMark.Draw(GameG_CL15.MapPoList[PoNum].Unit[(int)PoDir].BaseUnitNum , x , y);
                    break;
            }
        }

        public TYPE GetCurMode()
        {
            return SyoriType;
        }

        public int GetMapPointNum()
        {
            return PoNum;
        }

        public POINT_DIRECTION GetMapPointPartNum()
        {
            return PoDir;
        }

        public UNIT_TYPE GetUnitTypeOfCurSelected()
        {
            return UnitTypeForSet;
        }

        /// <summary>
        /// Returns an index only while setting or just after; any other mode returns -1. For
        /// MAKOUSYOU the stored number is shifted so that the range starting at
        /// CL15C.UNIT_MAKOUSYOU_START begins at 10. For example, a stored value of
        /// UNIT_MAKOUSYOU_START + 2 yields 12.
        /// </summary>
        public int GetCurSelectedUnitListNum()
        {
            if(SyoriType == TYPE.SET || SyoriType == TYPE.SET_LEAVE)
            {
                if (UnitTypeForSet == UNIT_TYPE.NORMAL)
                    return UListNum_ForSet;
                else if (UnitTypeForSet == UNIT_TYPE.MAKOUSYOU)
                    return UListNum_ForSet - CL15C.UNIT_MAKOUSYOU_START + 10;
            }

            return -1;
        }

        public void End()
        {

        }

        public void Init()
        {
            SyoriType = TYPE.NO;
            UnitTypeForSet = UNIT_TYPE.NO;
            UListNum_ForSet = -1;
            UnitNum_S_ForSet = -1;

            PoNum = -1;
            PoDir = POINT_DIRECTION.LEFT;
        }

        public void SetData(UNIT_TYPE utype , List<UnitParam> ulist , int list_num)
        {
            // Init runs first so that a point or list index from the previous mode never carries
            // into the new one.
            Init();

            SyoriType = TYPE.SET;
            UnitTypeForSet = utype;
            if (utype == UNIT_TYPE.NORMAL)
            {
                UListNum_ForSet = list_num;
                // NORMAL entries take their unit number from the list entry. MAKOUSYOU uses
                // list_num itself as both list index and unit number, so ulist is not read in that
                // case.
                UnitNum_S_ForSet = ulist[list_num].CurUnitNum;
            }
            else if (utype == UNIT_TYPE.MAKOUSYOU)
            {
                UListNum_ForSet = list_num;
                UnitNum_S_ForSet = list_num;
            }
        }
        public void SetData(int po_num , POINT_DIRECTION po_dir)
        {
            // Same reset as the list overload, so starting a move discards any unit that was being
            // set.
            Init();

            PoNum = po_num;

            SyoriType = TYPE.MOVE;
            PoDir = po_dir;
        }


    }
}
