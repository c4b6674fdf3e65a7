/*
 * Multiline text box that sets its height to fit its line count whenever text or font changes,
 * capped by a positive MaximumSize height.
 */
using System;
using System.Windows.Forms;
using Drawing = System.Drawing;

namespace Autodesk.Intent.Common.UI.Controls
{
	public class AutoHeightTextBox : TextBox
	{
		public AutoHeightTextBox()
		{
			Multiline = true;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// Resizing before the base call means TextChanged handlers already see the new height.
			PerformAutoHeight();
			base.OnTextChanged(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			PerformAutoHeight();
		}

		private void PerformAutoHeight()
		{
			Int32 textHeight = this.GetTextHeight();
			Drawing.Size sz = MaximumSize;
			
			// A MaximumSize height of zero means no cap.
			if (sz.Height > 0)
			{
				if (textHeight > MaximumSize.Height)
				{
					Height = MaximumSize.Height;
					return;
				}
			}

			Height = textHeight;		

		}

		private Int32 GetTextHeight()
		{
			UInt32 EM_GETLINECOUNT = 0x00BA;
			Int32 lineCount = Autodesk.Intent.Utils.WinAPI.SendMessage(this.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero).ToInt32();

			// Three lines at Font.Height 16 give 3*16 + 8 + 1 = 57.
			return lineCount * (Font.Height) + Font.Height / 2 + 1;
		}
	}
}
