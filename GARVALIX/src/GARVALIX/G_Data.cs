/*
 * Static references to the loaded data set and the main object; both start as null.
 */
namespace GARVALIX
{
    /// <summary>
    /// ゲーム全体で使うデータセットと本体の参照
    /// </summary>
    public static class G_Data
    {
        public static CobjDataSet DataSet = null;
        public static CobjMain MainData = null;
    }
}
