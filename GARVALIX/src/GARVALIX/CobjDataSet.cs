/*
 * Loads every table named in index.txt into Tables, in index order, so a table's number is its
 * line position in index.txt. Each table is a list of numbered lines, each line a list of rows,
 * and each row an array of cells. GetData_S reads one cell and GetData_S_Num counts the filled
 * cells in one column.
 */
using System.Collections.Generic;

namespace GARVALIX
{
    /// <summary>
    /// 表形式のデータセット。フォルダの index.txt に表の名前を番号順に並べ、表ごとに 名前.txt を置く。
    /// 表のファイルは Shift-JIS のタブ区切りで、"#番号" の行から次の "#" までがその番号のライン、
    /// "//" の行は見出し(列名)やコメントとして読み飛ばす。セルの "\n" は改行に戻す。
    /// </summary>
    public class CobjDataSet
    {
        public string FilePath = "";
        public List<string> TableNames = null;
        //[表][ライン][行][列]
        public List<List<List<string[]>>> Tables = null;

        public void Load(string path)
        {
            FilePath = path;
            TableNames = new List<string>();
            Tables = new List<List<List<string[]>>>();

            JalvirixSR index = new JalvirixSR(path + "/index.txt", true, true);
            while (!index.IsEnd()) TableNames.Add(index.ReadString(1).Trim());
            index.End();

            for (int f = 0; f < TableNames.Count; f++)
            {
                List<List<string[]>> table = new List<List<string[]>>();
                JalvirixSR reader = new JalvirixSR(path + "/" + TableNames[f] + ".txt", true, true);
                while (!reader.IsEnd())
                {
                    string line = reader.ReadString(1);
                    if (line.StartsWith("#"))
                    {
                        int lnum = int.Parse(line.Substring(1));
                        while (table.Count <= lnum) table.Add(new List<string[]>());
                        continue;
                    }
                    if (line.Trim() == "") continue;
                    string[] cells = reader.ReadStringSet(0);
                    for (int i = 0; i < cells.Length; i++) cells[i] = cells[i].Replace("\\n", "\n");
                    table[table.Count - 1].Add(cells);
                }
                reader.End();
                Tables.Add(table);
            }
        }

        /// <summary>
        /// format の表、lnum のライン、part 列の snum 行目の文字列
        /// </summary>
        public string GetData_S(int format, int lnum, int part, int snum)
        {
            string[] row = Tables[format][lnum][snum];
            // A row with fewer than part+1 cells gives an empty string instead of throwing.
            if (part >= row.Length) return "";
            return row[part];
        }

        /// <summary>
        /// part 列に値が入っている行の数
        /// </summary>
        public int GetData_S_Num(int format, int lnum, int part)
        {
            // A line number past the end of the table counts as 0 rows; cells holding "" are not
            // counted either.
            if (lnum >= Tables[format].Count) return 0;
            int num = 0;
            List<string[]> rows = Tables[format][lnum];
            for (int i = 0; i < rows.Count; i++)
                if (part < rows[i].Length && rows[i][part] != "") num++;
            return num;
        }
    }
}
