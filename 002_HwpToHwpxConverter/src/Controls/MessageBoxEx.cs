/*
 * Thin pass-throughs to the WinForms MessageBox that let the converter show its messages through
 * one class; each overload returns the button the user chose.
 */
using System.Windows.Forms;

namespace HwpToHwpxConverter.Controls
{
    /// <summary>
    /// 메시지 박스
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
