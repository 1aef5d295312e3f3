/*
 * Shows text in a modal Windows Forms message box; the overload without text shows an empty one.
 */
using System.Windows.Forms;

namespace GARVALIX
{
    public static class MsgBox
    {
        public static void Show(string mes)
        {
            MessageBox.Show(mes);
        }

        public static void Show()
        {
            MessageBox.Show("");
        }
    }
}
