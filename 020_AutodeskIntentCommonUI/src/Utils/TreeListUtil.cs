using System.Drawing;
using DevExpress.XtraTreeList;

namespace Autodesk.Intent.DevXUtils
{
	public static class TreeListUtil
	{
		/// <summary>
		/// Draws the icon in the node's select-image box, scaled to fit and centred; a null icon
		/// leaves the box empty.
		/// </summary>
		public static void DrawCustomNodeImage(Icon icon, CustomDrawNodeImagesEventArgs e)
		{
			if (icon == null)
				return;
			Rectangle box = e.SelectRect;
			int size = System.Math.Min(System.Math.Min(box.Width, box.Height), 16);
			if (size <= 0)
				return;
			e.Graphics.DrawIcon(icon, new Rectangle(box.X + (box.Width - size) / 2, box.Y + (box.Height - size) / 2, size, size));
		}
	}
}
