using System;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI
{
    //==================================================================================
    //  MsgBox - Respects  new line character '\n' by converting it to
    //           a new line, this also allows code to provide a new
    //           line without relying on the differences between operating
    //           systems.
    //==================================================================================
    public static class MsgBox
    {
        /// <summary>
        /// Computed once when the class is first used; setting Caption replaces it for every later
        /// call in the process.
        /// </summary>
        static private string s_caption = CommonSettings.ProductName(true, false, true);

        //===============================================================================
        //  Caption
        //
        //  NOTES:
        //      The default caption is the product name.
        //===============================================================================
        public static string Caption
        {
            get { return s_caption; }
            set { s_caption = value; }
        }

        //-------------------------------------------------------------------
        //  Show
        //-------------------------------------------------------------------
        public static DialogResult Show(string message)
        {
            return Show(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }
        //-------------------------------------------------------------------
        //  Show
        //-------------------------------------------------------------------
        public static DialogResult Show(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(message, Caption, buttons, icon);
        }

        //-------------------------------------------------------------------
        //  Show
        //-------------------------------------------------------------------
        public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // check for '\n'
            if (null != message)
            {
                // The literal matches the two-character text backslash-n, not a real newline
                // character, so "Line1\nLine2" typed as text shows on two lines. Real newlines
                // pass through unchanged, and a null message goes to MessageBox as is.
                message = message.Replace("\\n", Environment.NewLine);
            }

            return MessageBox.Show(message, caption, buttons, icon);
        }

    }
}
