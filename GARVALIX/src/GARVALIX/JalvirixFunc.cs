/*
 * Groups static utilities that hold no state apart from the Random shared by the two random-number
 * methods. Those methods draw from one Random created on first use. Two insertion sorts order int
 * lists, and one of them carries a parallel object list through the same moves. Distance helpers
 * compute Euclidean length from vectors or int points, and a matrix helper scales all sixteen
 * elements by one factor. A family of End overloads takes single engine objects, arrays or lists
 * and calls End on the object or on each element (Dispose for Effect), and for most collections
 * also sets each slot to null, so owners can release everything from their own shutdown code.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace GARVALIX
{
    /// <summary>
    /// Static helpers for random numbers, sorting, distances and bulk End calls.
    /// </summary>
    public class JalvirixFunc
    {
        /// <summary>
        /// Chooses the order for ListSort and ObjectSort: RISING gives smallest first and
        /// DECREASING gives largest first.
        /// </summary>
        public enum SORT_TYPE
        {
            RISING,
            DECREASING,
        }

        public delegate void Func(int data);

        //min以上max未満
        private static Random Rand = null;
        /// <summary>
        /// Shared Random, created on first use. max is exclusive.
        /// </summary>
        public static int GetRandomNum(int min, int max)
        {
            // Whichever of GetRandomNum or GetRandomTrue runs first creates Rand, and both then
            // draw from the same sequence.
            if (Rand == null)
                Rand = new Random();

            return Rand.Next(min, max);
        }

        //rateが0〜100
        public static bool GetRandomTrue(int rate)
        {
            if (Rand == null)
                Rand = new Random();

            // rate is in percent. 0 never returns true, and 100 or more always does.
            if (Rand.Next(0, 100) < rate)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds a new list by insertion sort and leaves the input untouched.
        /// </summary>
        public static List<int> ListSort(List<int> list, SORT_TYPE type)
        {
            // Each input item walks the already sorted result from the front and is inserted
            // before the first larger value, or appended if none is larger. For example, [3,1,2]
            // becomes [3], then [1,3] because 3>1, then [1,2,3] because 1>2 fails and 3>2 succeeds
            // at index 1. An empty input returns an empty list.
            List<int> returndata = new List<int>();
            switch (type)
            {
                //昇順
                case SORT_TYPE.RISING:
                    for (int lo = 0; lo < list.Count; lo++)
                    {
                        // The first item seeds the result, because the inner loop never runs while
                        // returndata is empty and nothing could be added.
                        if (lo == 0)
                            returndata.Add(list[0]);
                        else
                        {
                            // returndata stays sorted ascending after every insertion.
                            for (int a = 0; a < returndata.Count; a++)
                            {
                                // A strict comparison places equal values after the ones already
                                // present, so the sort is stable.
                                if (returndata[a] > list[lo])
                                {
                                    returndata.Insert(a, list[lo]);
                                    break;
                                }
                                else
                                {
                                    // Reaching the last slot without finding a larger value means
                                    // the new item goes at the end.
                                    if (a == returndata.Count - 1)
                                    {
                                        returndata.Add(list[lo]);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    break;
                //降順
                case SORT_TYPE.DECREASING:
                    // Mirrors the ascending case with the comparison flipped, inserting before the
                    // first smaller value. For example, [2,5,5] gives [2], then [5,2], then
                    // [5,5,2]: the second 5 passes the equal 5 at index 0 and is inserted before 2
                    // at index 1, so ties also keep their input order.
                    for (int lo = 0; lo < list.Count; lo++)
                    {
                        if (lo == 0)
                            returndata.Add(list[0]);
                        else
                        {
                            for (int a = 0; a < returndata.Count; a++)
                            {
                                if (returndata[a] < list[lo])
                                {
                                    returndata.Insert(a, list[lo]);
                                    break;
                                }
                                else
                                {
                                    if (a == returndata.Count - 1)
                                    {
                                        returndata.Add(list[lo]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;

                // Reached only when a value outside the two enum members is cast in; the message
                // box is shown and the empty list is returned.
                default:
                    MsgBox.Show("ソートタイプが対応していません");
                    break;
            }

            return returndata;
        }

        /// <summary>
        /// Sorts by key and applies the same permutation to objlist. objlist must be at least as
        /// long as list.
        /// </summary>
        public static List<int> ObjectSort(out List<object> objlist_out, List<object> objlist,List<int>list, SORT_TYPE type)
        {
            // Every Insert or Add on returndata is repeated at the same index on objlist_out, so
            // objlist_out[i] is always the object that was paired with returndata[i]. Objects in
            // objlist beyond list.Count are not copied.
            objlist_out = new List<object>();
            List<int> returndata = new List<int>();
            switch (type)
            {
                //昇順
                case SORT_TYPE.RISING:
                    for (int a = 0; a < list.Count; a++)
                    {
                        if (a == 0)
                        {
                            returndata.Add(list[0]);
                            objlist_out.Add(objlist[0]);
                        }

                        else
                        {
                            for (int b = 0; b < returndata.Count; b++)
                            {
                                // Uses the same strict comparison as ListSort, so equal keys keep
                                // the input order of their objects.
                                if (returndata[b] > list[a])
                                {
                                    returndata.Insert(b, list[a]);
                                    objlist_out.Insert(b, objlist[a]);
                                    break;
                                }
                                else
                                {
                                    if (b == returndata.Count - 1)
                                    {
                                        returndata.Add(list[a]);
                                        objlist_out.Add(objlist[a]);
                                        break;
                                    }

                                }
                            }
                        }
                    }
                    break;
                //降順
                case SORT_TYPE.DECREASING:
                    for (int a = 0; a < list.Count; a++)
                    {
                        if (a == 0)
                        {
                            returndata.Add(list[0]);
                            objlist_out.Add(objlist[0]);
                        }
                        else
                        {
                            for (int b = 0; b < returndata.Count; b++)
                            {
                                if (returndata[b] < list[a])
                                {
                                    returndata.Insert(b, list[a]);
                                    objlist_out.Insert(b, objlist[a]);
                                    break;
                                }
                                else
                                {
                                    if (b == returndata.Count - 1)
                                    {
                                        returndata.Add(list[a]);
                                        objlist_out.Add(objlist[a]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;

                // With an unsupported type, both the returned key list and objlist_out are empty.
                default:
                    MsgBox.Show("ソートタイプが対応していません");
                    break;
            }

            return returndata;
        }

        /// <summary>
        /// Euclidean distance: the points (0,0) and (3,4) give 9+16=25, and the square root is 5.
        /// </summary>
        public static float GetDistance(Microsoft.Xna.Framework.Vector2 v1, Microsoft.Xna.Framework.Vector2 v2)
        {
            // Uses float arithmetic, so the result is approximate for very large coordinates.
            float f = ((v1.X - v2.X) * (v1.X - v2.X)) + ((v1.Y - v2.Y) * (v1.Y - v2.Y));
            f = (float)(Math.Sqrt(f));
            return f;
        }
        public static float GetDistance(int p1_x, int p1_y, int p2_x, int p2_y)
        {
            // Squares are computed in int before conversion, so differences above about 46340
            // overflow.
            float f = ((p1_x - p2_x) * (p1_x - p2_x)) + ((p1_y - p2_y) * (p1_y - p2_y));
            f = (float)(Math.Sqrt(f));
            return f;
        }

        //行列の各要素にfを掛けた行列を返す
        public static Microsoft.Xna.Framework.Matrix MatrixMultipltWithFloat(Microsoft.Xna.Framework.Matrix mat, float f)
        {
            // All sixteen fields are assigned before return, as C# requires for an uninitialised
            // struct local. The translation row M41 to M44 is scaled too, so scaling the identity
            // matrix by 2 also turns M44 into 2.
            Microsoft.Xna.Framework.Matrix returndata;
            returndata.M11 = mat.M11 * f;
            returndata.M12 = mat.M12 * f;
            returndata.M13 = mat.M13 * f;
            returndata.M14 = mat.M14 * f;

            returndata.M21 = mat.M21 * f;
            returndata.M22 = mat.M22 * f;
            returndata.M23 = mat.M23 * f;
            returndata.M24 = mat.M24 * f;

            returndata.M31 = mat.M31 * f;
            returndata.M32 = mat.M32 * f;
            returndata.M33 = mat.M33 * f;
            returndata.M34 = mat.M34 * f;

            returndata.M41 = mat.M41 * f;
            returndata.M42 = mat.M42 * f;
            returndata.M43 = mat.M43 * f;
            returndata.M44 = mat.M44 * f;

            return returndata;
        }

        //クラス終了時にクラスから呼んでもらう
        public static void End(Tex2D tex)
        {
            // Every single-object overload null-checks its argument and then calls End, so passing
            // null is a no-op.
            if (tex != null)
            {
                tex.End();
                tex = null;
            }
        }

        public static void End(Tex2DList texlist)
        {
            if(texlist != null)
            {
                texlist.End();
                texlist = null;
            }
        }

        public static void End(Tex2DList[] texlist)
        {
            if (texlist != null)
            {
                // Each element is ended and its slot is set to null, so the caller's array keeps
                // its length but holds nulls afterwards, and a second call skips those slots.
                for (int lo = 0; lo < texlist.Length; lo++)
                {
                    if(texlist[lo]!=null)
                    {
                        texlist[lo].End();
                        texlist[lo] = null;
                    }
                }
                texlist = null;
            }
        }

        /// <summary>
        /// Clears the list itself, so the caller's list is left empty.
        /// </summary>
        public static void End(List<Tex2DList> texlist)
        {
            if (texlist != null)
            {
                // Slots are nulled before Clear, and Clear empties the caller's list, so its Count
                // becomes zero.
                for (int lo = 0; lo < texlist.Count; lo++)
                {
                    if(texlist[lo]!=null)
                    {
                        texlist[lo].End();
                        texlist[lo] = null;
                    }
                }
                texlist.Clear();
                texlist = null;
            }
        }

        //Tex2Dの配列の終了化
        public static void End(Tex2D[] tex)
        {
            if (tex != null)
            {
                for (int lo = 0; lo < tex.Length; lo++)
                {
                    if (tex[lo] != null)
                    {
                        tex[lo].End();
                        tex[lo] = null;
                    }
                }
                tex = null;
            }
        }

        //Tex2DのListの終了化
        public static void End(List<Tex2D> tex)
        {
            // Unlike the array version this does not skip null entries, and it leaves the list
            // unchanged.
            if (tex != null)
            {
                for (int a = 0; a < tex.Count; a++)
                    tex[a].End();
                tex = null;
            }
        }


        public static void End(CobjButton button)
        {
            if (button != null)
            {
                button.End();
                button = null;
            }
        }

        public static void End(List<CobjButton> buttonlist)
        {
            if (buttonlist != null)
            {
                // Null slots are skipped, and the caller's list is cleared after every button has
                // been ended.
                for (int lo = 0; lo < buttonlist.Count; lo++)
                {
                    if (buttonlist[lo] != null)
                    {
                        buttonlist[lo].End();
                        buttonlist[lo] = null;
                    }
                }
                buttonlist.Clear();
                buttonlist = null;
            }
        }

        public static void End(CobjButton[] buttonlist)
        {
            if (buttonlist != null)
            {
                // Does not skip null entries.
                for (int a = 0; a < buttonlist.Length; a++)
                {
                    buttonlist[a].End();
                    buttonlist[a] = null;
                }
                buttonlist = null;
            }
        }

        //二次元配列
        public static void End(CobjButton[,] buttonlist)
        {
            if (buttonlist != null)
            {
                // Does not skip null entries.
                for (int lo = 0; lo < buttonlist.GetLength(0); lo++)
                {
                    // GetLength(0) and GetLength(1) walk every cell of the rectangular array, row
                    // by row.
                    for (int lo2 = 0; lo2 < buttonlist.GetLength(1); lo2++)
                    {
                        buttonlist[lo, lo2].End();
                        buttonlist[lo, lo2] = null;
                    }
                }
                buttonlist = null;
            }
        }

        public static void End(JalvirixGage gage)
        {
            if(gage != null)
            {
                gage.End();
                gage = null;
            }
        }

        public static void End(List<JalvirixGage> gagelist)
        {
			if (gagelist != null) 
			{
				// Slots are nulled but the list is not cleared, so the caller's list keeps its
				// Count with null entries.
				for (int a = 0; a < gagelist.Count; a++)
				{
					if (gagelist[a] != null)
					{
						gagelist[a].End();
						gagelist[a] = null;
					}
				}
			}
        }

        public static void End(CobjOrgTextDraw td)
        {
            if(td!=null)
            {
                td.End();
                td = null;
            }
        }

        public static void End(JalvirixKey key)
        {
            // The null check guards only the End call, so a null key is still accepted.
            if (key != null)
                key.End();

            key = null;
        }

        public static void End(Effect ef)
        {
            // Effect comes from Microsoft.Xna.Framework.Graphics, so it is released with Dispose
            // rather than End.
            if(ef!=null)
                ef.Dispose();
            ef = null;
        }
    }
}
