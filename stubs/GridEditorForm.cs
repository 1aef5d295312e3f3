// COBJ_EDIT.GridEditorForm の代用品 (stand-in): デバッグ状態でデータセットを表の形で編集する
// 外部のエディタウィンドウ。ここではウィンドウを持たず、読み込んだデータセットの各表の名前と
// 行数をコンソールへ出すだけにする。
using System;
using GARVALIX;

namespace COBJ_EDIT
{
    public class GridEditorForm : IDisposable
    {
        public void Show()
        {
            Console.WriteLine("[GridEditorForm] Show");
        }

        public void SetDataFromGData()
        {
            CobjDataSet data = G_Data.DataSet;
            for (int f = 0; f < data.Tables.Count; f++)
                for (int l = 0; l < data.Tables[f].Count; l++)
                    Console.WriteLine("[GridEditorForm] " + data.TableNames[f] + " " + l + ": " + data.GetData_S_Num(f, l, 0) + " rows");
        }

        public void SetFileNameToTitle()
        {
            Console.WriteLine("[GridEditorForm] " + G_Data.DataSet.FilePath);
        }

        public void Dispose()
        {
        }
    }
}
