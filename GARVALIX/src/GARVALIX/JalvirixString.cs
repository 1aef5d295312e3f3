/*
 * Splits a line of script-like text into tokens, treating spaces, tabs, commas, semicolons, double
 * quotes, parentheses and @ as separators, and drops everything from // onward.
 */
using System;
using System.Collections.Generic;

namespace GARVALIX
{
    public class JalvirixString
    {
        /// <summary>
        /// Every separator becomes @, runs of @ are collapsed, leading and trailing @ are removed,
        /// and the result is split on @; "a, b(c) // x" yields a, b and c.
        /// </summary>
        public static string[] DevineString(string data)
        {
            char[] setdata;//テキストデータを文字に分解したもの
            List<char> listdata;//テキストデータを文字に分解して、不要な文字を削除する前のリスト

            //文字を取得して、“ ”とtabを""@"に変換
            setdata = data.ToCharArray();
            for (int ko = 0; ko < setdata.Length; ko++)
            {
                switch (setdata[ko])
                {
                    case ' ':
                        setdata[ko] = '@';
                        break;
                    case ';':
                        setdata[ko] = '@';
                        break;
                    case ',':
                        setdata[ko] = '@';
                        break;
                    case '@':
                        setdata[ko] = '@';
                        break;

                    case '\t':
                        setdata[ko] = '@';
                        break;

                    case '"':
                        setdata[ko] = '@';
                        break;

                    case '(':
                        setdata[ko] = '@';
                        break;

                    case ')':
                        setdata[ko] = '@';
                        break;
                }
            }

            //文字のリストに変換
            listdata = new List<char>();
            listdata.AddRange(setdata);

            //文字のリストから余計な文字を削除
            for (int ko = 0; ko < listdata.Count - 1; ko++)
            {
                //文字の頭に@がくるのを防ぐ
                if (ko == 0 && listdata[ko] == '@')
                {
                    listdata.RemoveAt(ko);
                    // Stepping back lets the loop recheck index 0 after the removal.
                    ko--;
                }

                //@が続くのを防ぐ
                else if (listdata[ko] == '@' && listdata[ko + 1] == '@')
                {
                    listdata.RemoveAt(ko + 1);
                    // Stepping back rechecks the same @ against its new neighbour, so a run of any
                    // length collapses to one.
                    ko--;
                }

                //「//」以降をコメントとして削除
                else if (listdata[ko] == '/' && listdata[ko + 1] == '/')
                {
                    // Removes from the first / to the end; the loop then exits because ko is no
                    // longer below Count-1.
                    int count = listdata.Count - ko;
                    for (int lo = 0; lo < count; lo++)
                        listdata.RemoveAt(ko);
                }
            }
            if (listdata.Count > 0 && listdata[listdata.Count - 1] == '@')
                listdata.RemoveAt(listdata.Count - 1);


            setdata = listdata.ToArray();
            data = new string(setdata);
            // Input with no tokens, such as "" or "  ", returns a one-element array holding an
            // empty string.
            return data.Split('@');
        }

    }
}
