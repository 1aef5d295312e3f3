// Windows Forms の代用品 (stand-in): .NET on Linux には Windows Forms が無いので、
// ゲームが呼ぶ MessageBox.Show と Cursor.Hide / Cursor.Show だけをここで用意する。
// メッセージボックスはコンソールへの出力、カーソルは MonoGame のウィンドウのマウス表示に渡す。
using System;

namespace System.Windows.Forms
{
    public static class MessageBox
    {
        public static void Show(string text)
        {
            Console.WriteLine("[MessageBox] " + text);
        }
    }

    public static class Cursor
    {
        public static void Hide()
        {
            if (GARVALIX.GV.G_Main != null) GARVALIX.GV.G_Main.IsMouseVisible = false;
        }

        public static void Show()
        {
            if (GARVALIX.GV.G_Main != null) GARVALIX.GV.G_Main.IsMouseVisible = true;
        }
    }
}
