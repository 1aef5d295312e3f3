using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GARVALIX
{
    public class JalvirixSR : IDisposable
    {
        private StreamReader SR = null;
        private char Kugiri = ',';

        private List<string> AllData = null;

        public string ReadData = "";
        public string[] SplitData = null;
        public int CurLineNum = -1;

        public JalvirixSR(string path, bool is_tab, bool isskip_comment)
        {
            CurLineNum = -1;
            if (is_tab)
                Kugiri = '\t';

            // Shift-JIS is not available on .NET Core unless the code-pages provider is registered
            // first.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            SR = new StreamReader(path, Encoding.GetEncoding("shift_jis"));

           
            AllData = new List<string>();

            string rdata =null;
            while(true)
            {
                rdata = SR.ReadLine();

                if (rdata != null)
                {
                    if (isskip_comment)
                    {
                        char[] rdata_array = rdata.ToCharArray();
                        bool iscomment = false;
                        // Scans leading spaces and tabs and stops at the first other character, so
                        // "  // x" is skipped but "a // x" is kept; lines shorter than two
                        // characters are always kept.
                        for (int a = 0; a < rdata_array.Length - 1; a++)
                        {
                            
                            if (rdata_array[a] == '/' && rdata_array[a + 1] == '/')
                                iscomment = true;

                            else if (rdata_array[a] != ' ' && rdata_array[a] != '\t')
                            {
                                break;
                            }
                        }

                        if (!iscomment)
                            AllData.Add(rdata);
                    }
                    else
                        AllData.Add(rdata);
                }
                else
                    break;
            }
            SR.Close();
            SR.Dispose();
        }

        public string[,] GetMatrixData(int startlow,int startcolumn,bool delete_lastlow, bool delete_lastcolumn)
        {
            string[,] returndata = null;
            int lownum = AllData.Count-startlow;
            if (delete_lastlow)
                lownum--;

            string[] splitdata = AllData[0].Split(Kugiri);
            int culumnnum = splitdata.Length - startcolumn;
            if (delete_lastcolumn)
                culumnnum--;

            returndata = new string[culumnnum, lownum];

            for(int a=0;a<lownum;a++)
            {
                splitdata = AllData[a + startlow].Split(Kugiri);
                for (int lo = 0; lo < culumnnum; lo++)
                    returndata[lo, a] = splitdata[lo + startcolumn];
            }

            return returndata;
        }


        public string[] ReadStringSet(int movedegree)
        {
           
            // The cursor keeps an out-of-range value, so later calls move on from it.
            CurLineNum += movedegree;
            if (CurLineNum < 0)
            {
                MsgBox.Show("文字列番号が0未満です：JalvirixSR:Read()");
                return null;
            }
            else if (CurLineNum >= AllData.Count)
            {
                MsgBox.Show("文字列番号が最大データ数を超えています：JalvirixSR:Read()");
                return null;
            }
           
            return AllData[CurLineNum].Split(Kugiri);
        }

        public string ReadString(int movedegree)
        {
            CurLineNum += movedegree;
            if(CurLineNum<0)
            {
                MsgBox.Show("文字列番号が0未満です：JalvirixSR:Read()");
                return null;
            }
            else if(CurLineNum >= AllData.Count)
            {
                MsgBox.Show("文字列番号が最大データ数を超えています：JalvirixSR:Read()");
                return null;
            }

            return AllData[CurLineNum];
        }
        
        public int ReadInt(int movedegree)
        {
            int returndata = -1;
            // On failure, ReadString(0) rereads the current line for the message without moving
            // the cursor.
            if (int.TryParse(ReadString(movedegree),out returndata))
                return returndata;
            else
            {
                MsgBox.Show("Int型に変換できません：message=" + ReadString(0));
                return -1;
            }
        }

        public float ReadFloat(int movedegree)
        {
            float returndata = -1;
            if (float.TryParse(ReadString(movedegree), out returndata))
                return float.Parse(ReadString(0));
            else
            {
                MsgBox.Show("Float型に変換できません：message=" + ReadString(0));
                return -1.0f;
            }
        }

        public bool Check(int movedegree, string check_string)
        {
            if (ReadString(movedegree) == check_string)
                return true;
            else
            {
                MsgBox.Show("所定のメッセージがありません。所定メッセージ：" + check_string + "実際のメッセージ：" + ReadString(0));
                return false;
            }
        }

        /// <summary>
        /// True when no line follows the cursor: with 3 lines, CurLineNum 2 gives true, as does -1
        /// on an empty file.
        /// </summary>
        public bool IsEnd()
        {
            if (AllData.Count > CurLineNum + 1)
                return false;
            else
                return true;
        }

        public void Dispose()
        {
            
        }

        public void End()
        {
            Dispose();
        }

    }
}
