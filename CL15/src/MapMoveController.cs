/*
 * Animates the map scroll from its current offset toward a chosen map point. SetMove records the
 * starting offset, computes a target clamped to the map's move limits and the straight-line
 * distance, and sets MOVING. CalcMove is then called each frame to advance a progress value from 0
 * to 1 and to write the interpolated offset through its ref parameters. Once progress reaches 1,
 * the status stays MOVE_END for one more call, which resets it to NO and returns false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

using GARVALIX;

namespace CL15
{
    public class MapMoveController
    {

        public enum MoveStatus { NO = 0 , MOVING = 1 , MOVE_END = 2 };

        public MoveStatus CurStatus = MoveStatus.NO;

        Point PrevMove = Point.Zero;
        Point BasePo = Point.Zero;
        Point TargetPo = Point.Zero;
        float MoveRate = 0;

        int Distance = 0;

        public MapMoveController()
        {
            PrevMove = Point.Zero;
            TargetPo = Point.Zero;
            BasePo = Point.Zero;
        }

        public void SetMove(int base_move_x , int base_move_y , int target_po_num , List<MapPoint> polist)
        {
            // BasePo is the map position shown at the middle of the window for the current offset,
            // since map position equals screen position minus the offset.
            BasePo.X = CL15G.WindowWidth / 2 - base_move_x;
            BasePo.Y = CL15G.WindowHeight / 2 - base_move_y;

            
            TargetPo.X = polist[target_po_num].Posi_X + 35;
            TargetPo.Y = polist[target_po_num].Posi_Y - 40;

            // When base_move equals GameG_CL15.MapMove, buf_x is the offset that centring the
            // target would produce. If that offset lies outside -MoveLimit_Max to -MoveLimit_Min,
            // the target is shifted by the excess so the scroll ends exactly at the limit. For
            // example, with MoveLimit_Min.X 0 and buf_x 50, TargetPo.X grows by 50 and the final
            // offset is 0.
            int buf_x = -TargetPo.X + BasePo.X + GameG_CL15.MapMove.X;
            if (buf_x > -GameG_CL15.Map.MoveLimit_Min.X) TargetPo.X = TargetPo.X + (buf_x + GameG_CL15.Map.MoveLimit_Min.X);
            else if (buf_x < -GameG_CL15.Map.MoveLimit_Max.X) TargetPo.X = TargetPo.X + (buf_x + GameG_CL15.Map.MoveLimit_Max.X);
            
            int buf_y = -TargetPo.Y + BasePo.Y + GameG_CL15.MapMove.Y;
            if (buf_y > -GameG_CL15.Map.MoveLimit_Min.Y) TargetPo.Y = TargetPo.Y + (buf_y + GameG_CL15.Map.MoveLimit_Min.Y);
            else if(buf_y < -GameG_CL15.Map.MoveLimit_Max.Y) TargetPo.Y = TargetPo.Y + (buf_y + GameG_CL15.Map.MoveLimit_Max.Y);
            

            PrevMove.X = base_move_x;
            PrevMove.Y = base_move_y;

            float dis = (TargetPo.X - BasePo.X) * (TargetPo.X - BasePo.X) + (TargetPo.Y - BasePo.Y) * (TargetPo.Y - BasePo.Y);
            Distance = (int)Math.Sqrt(dis);

            CurStatus = MoveStatus.MOVING;
            MoveRate = 0;
        }

        public bool CalcMove(List<MapPoint> polist , ref int move_x , ref int move_y)
        {
            switch (CurStatus)
            {
                case MoveStatus.MOVING:
                    // Progress grows by deltaTime*700/Distance, so the scroll covers about 700 map
                    // units per time unit whatever the distance. For example, Distance 350 and
                    // deltaTime 0.1 add 0.2 per call, which finishes in five calls.
                    MoveRate += GV.P_Timer.GetDeltaTime() * 700 / Distance;

                    if (MoveRate >= 1)
                    {
                        MoveRate = 1;
                        CurStatus = MoveStatus.MOVE_END;
                    }

                    // Offsets are computed from the start each call rather than accumulated, so
                    // truncation does not build up. At MoveRate 1 the result is the clamped target
                    // offset, which works out to half the window size minus TargetPo.
                    move_x = PrevMove.X - (int)((float)(TargetPo.X - BasePo.X) * MoveRate);
                    move_y = PrevMove.Y - (int)((float)(TargetPo.Y - BasePo.Y) * MoveRate);


                    return true;
                // This extra call returns false without touching move_x or move_y, and it returns
                // the controller to NO so that SetMove can start again.
                case MoveStatus.MOVE_END:
                    MoveRate = 0;
                    CurStatus = MoveStatus.NO;
                    break;
            }
            return false;
        }

        public MoveStatus GetMoveStatus()
        {
            return CurStatus;
        }
    }
}
