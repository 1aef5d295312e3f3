/*
 * Loads a CobjDataSet into the shared G_Data.DataSet and reads its cells by table, line, field
 * part and sub-index, returning text or parsed numbers. Init must run before any accessor. In
 * debug mode a grid editor window is opened before loading and filled from the data afterwards.
 */
using GARVALIX;
using COBJ_EDIT;
using Microsoft.Xna.Framework;

namespace CL15
{
    //DataSetにGridEditorとかの機能を追加したもの
    public static class CL15D
    {
        //このエディタの直接的な関連性はないので、他のゲームのプロジェクトで使う場合は、↓の3行を削除してください。
        public static GridEditorForm Editor = null;
        public enum FORMAT
        {
            /// <summary>
            /// Each member's integer value is passed as the table index, so reordering these
            /// changes which table is read.
            /// </summary>
            MAP, SEIRYOKU, UNIT, ITEM, EVENT, LOCATION, MAPINFO, TREASURE
        }
        public static void Init(string data_path, bool isdebug)
        {
            if (isdebug)
            {
                Editor = new GridEditorForm();
                Editor.Show();
            }

            G_Data.DataSet = new CobjDataSet();
            G_Data.DataSet.Load(data_path);

            if (isdebug)
            {
                // The editor is filled only after Load so that it shows the loaded data.
                Editor.SetDataFromGData();
                Editor.SetFileNameToTitle();
            }
        }
        public static int GetInt(FORMAT format, int lnum, object fpart, int snum)
        {
            // int.Parse throws if the cell holds non-numeric text.
            return int.Parse(G_Data.DataSet.GetData_S((int)format, lnum, (int)fpart, snum));
        }
        public static float GetFloat(FORMAT format, int lnum, object fpart, int snum)
        {
            return float.Parse(G_Data.DataSet.GetData_S((int)format, lnum, (int)fpart, snum));
        }
        public static string GetString(FORMAT format, int lnum, object fpart, int snum)
        {
            return G_Data.DataSet.GetData_S((int)format, lnum, (int)fpart, snum);
        }
        public static int GetDataNum(FORMAT format, int lnum)
        {
            // The count comes from field part 0 of the line.
            return G_Data.DataSet.GetData_S_Num((int)format, lnum, 0);
        }
        /// <summary>
        /// Returns the first sub-index whose cell exactly equals search_text, or -1; for cells
        /// "a","b","b", searching "b" gives 1.
        /// </summary>
        public static int SearchData(FORMAT format, int lnum, object part, string search_text)
        {
            int rsc = -1;
            int snum = G_Data.DataSet.GetData_S_Num((int)format, lnum, 0);
            for (int j = 0; j < snum; j++)
            {
                string str = G_Data.DataSet.GetData_S((int)format, lnum, (int)part, j);
                if (str == search_text)
                {
                    rsc = j;
                    break;
                }
            }
            return rsc;
        }

    }
}
