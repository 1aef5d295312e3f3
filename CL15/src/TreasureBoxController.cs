/*
 * Keeps one TreasureBoxItem per entry in the TREASURE data table, and each frame draws those
 * belonging to the current Syahon and handles clicks on them. Init builds the list with list index
 * equal to data number. DrawAndInput refreshes each item's status through CheckStatus, draws it in
 * map space and returns the index of a box opened by a left click. Save and Load persist only each
 * item's status, in list order. Init must run before the other methods, since Items starts null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

using GARVALIX;
using CL15;

namespace CL15
{
    public class TreasureBoxController
    {
        Tex2D TreasureTex = null;

        public List<TreasureBoxItem> Items = null;

        public TreasureBoxController()
        {
            TreasureTex = new Tex2D(8 , 3 , 0 , 0 , 64 , 64);
            // Three 64-pixel cells along v=128, starting at u=512; DrawAndInput chooses which cell
            // to show.
            for (int i = 0; i < 3; i++)TreasureTex.SetTexUV(i , 512 + 64 * i , 128 , 64 , 64);
        }

        /// <summary>
        /// The numeric value doubles as the texture cell for CLOSE_CANNOT_OPEN (2). SLECT (1)
        /// equals the hover cell that DrawAndInput picks directly. OPENED boxes are never drawn,
        /// because CheckStatus returns false for them.
        /// </summary>
        public enum STATUS_TREASURE_BOX { CLOSE_CAN_OPEN = 0 , SLECT = 1 , CLOSE_CANNOT_OPEN = 2 , OPENED = 3 }

        public int DrawAndInput(int mapmove_x , int mapmove_y , float alpha , bool iscan_select , List<MapPoint> polist , int syahon , int player_seiryoku)
        {
            int retslect = -1;

            Point po = GV.P_Input.GetCurPoint();
            // The pointer is moved into map coordinates so it can be compared with box positions
            // from the data table; drawing adds the offset back.
            po.X -= mapmove_x;
            po.Y -= mapmove_y;

            for (int i = 0; i < Items.Count; i++)
            {
                
                if (Items[i].CheckStatus(syahon , polist , player_seiryoku))
                {
                    int uv = (int)Items[i].Status;
                    if(Items[i].Status == STATUS_TREASURE_BOX.CLOSE_CAN_OPEN)
                    {
                        uv = 0;
                        // The hit area is 48x41 from the box's data position. iscan_select must be
                        // true for both hover and click, and a hovered box shows cell 1.
                        if((Items[i].X <= po.X) && (po.X <= Items[i].X + 48) && (Items[i].Y <= po.Y) && (po.Y <= Items[i].Y + 41) && iscan_select)
                        {
                            uv = 1;
                            // Marking the box OPENED at once makes the next CheckStatus return
                            // false, so the box stops drawing and cannot be picked twice. If boxes
                            // overlap under the pointer, each one is opened and the highest index
                            // is returned.
                            if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                            {
                                retslect = i;
                                Items[i].Status = STATUS_TREASURE_BOX.OPENED;
                            }
                        }
                    }
                    TreasureTex.ChangeUseVertexNum(uv);
                    TreasureTex.Draw(Items[i].X + mapmove_x , Items[i].Y + mapmove_y , (int)alpha);
                }
            }

            return retslect;
        }

        public class TreasureBoxItem
        {
            public int X
            {
                // Position is read from the data table on each access rather than stored.
                get { return CL15D.GetInt(CL15D.FORMAT.TREASURE , 0 , DTREASURE.POSI_X , DataSNum); }
            }
            public int Y
            {
                get { return CL15D.GetInt(CL15D.FORMAT.TREASURE , 0 , DTREASURE.POSI_Y , DataSNum); }
            }

            int ListNum = -1;
            int DataSNum = -1;

            int Syahon = -1;
            int AreaNum = -1;

            public STATUS_TREASURE_BOX Status = STATUS_TREASURE_BOX.CLOSE_CANNOT_OPEN;

            public TreasureBoxItem(int listnum , int data_snum)
            {
                ListNum = listnum;
                DataSNum = data_snum;

                Syahon = CL15D.GetInt(CL15D.FORMAT.TREASURE , 0 , DTREASURE.SYAHON , data_snum);
                AreaNum = CL15D.GetInt(CL15D.FORMAT.TREASURE , 0 , DTREASURE.AREA_NUM , data_snum);
            }

            public bool CheckStatus(int syahon_num , List<MapPoint> polist , int player_seiryoku)
            {
                // Boxes for another Syahon are skipped, and their status is left unchanged.
                if (Syahon != syahon_num) return false;

                if (Status == STATUS_TREASURE_BOX.OPENED) return false;

                // Status is recomputed from ownership on every call, so a box is openable only
                // while the point at AreaNum has CurSeiryoku equal to player_seiryoku.
                if(polist[AreaNum].CurSeiryoku != player_seiryoku)
                {
                    Status = STATUS_TREASURE_BOX.CLOSE_CANNOT_OPEN;
                    return true;
                }

                Status = STATUS_TREASURE_BOX.CLOSE_CAN_OPEN;
                return true;
            }
        }

        public void Init()
        {
            if (Items != null) Items.Clear();
            int num = CL15D.GetDataNum(CL15D.FORMAT.TREASURE, 0);
            Items = new List<TreasureBoxItem>();

            // List index and data number are the same, so Items[i], and the value DrawAndInput
            // returns, both refer to treasure data entry i.
            for (int i = 0; i < num; i++) Items.Add(new TreasureBoxItem(i , i));
        }

        public void Save(JalvirixSW sw)
        {
            // Writes the count, then one int status per item, in list order.
            sw.Write(Items.Count);
            for (int i = 0; i < Items.Count; i++) sw.Write((int)Items[i].Status);
        }

        public void Load(JalvirixSR sr)
        {
            // Restores statuses by position, so Init must already have built a list at least as
            // long as the saved count; items beyond that count keep their current status.
            int length = sr.ReadInt(1);
            for (int i = 0; i < length; i++) Items[i].Status = (STATUS_TREASURE_BOX)sr.ReadInt(1);
        }

        public void End()
        {
            JalvirixFunc.End(TreasureTex);
            Items.Clear();
        }
    }
}
