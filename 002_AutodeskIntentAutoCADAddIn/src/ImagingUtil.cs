/*
 * Turns a System.Drawing Icon into a WPF BitmapSource. It saves the icon to a memory stream,
 * decodes every frame with IconBitmapDecoder and keeps the largest frame.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace Autodesk.Intent.AutoCAD.AddIn {
	static class ImagingUtil {
		private static BitmapSource FindLargestIcon(ReadOnlyCollection<BitmapFrame> frames) {
			BitmapSource largestIcon = null;
			foreach (BitmapSource currentIcon in frames) {
				if (largestIcon == null) {
					largestIcon = currentIcon;
				} else {
					// A frame replaces the current pick only when it is both taller and wider. For
					// example, 32x32 followed by 48x16 keeps 32x32.
					if (currentIcon.PixelHeight > largestIcon.PixelHeight && currentIcon.PixelWidth > largestIcon.PixelWidth) {
						largestIcon = currentIcon;
					}
				}
			}

			// Returns null when there are no frames.
			return largestIcon;
		}

		internal static BitmapSource CreateBitmap(Icon icon) {

			MemoryStream m = new MemoryStream();
			icon.Save(m);
			// The stream is rewound after saving so the decoder reads from the start.
			m.Position = 0;

			BitmapCreateOptions bitmapCreationOptions = BitmapCreateOptions.PreservePixelFormat;
			BitmapCacheOption bitmapCacheOption = BitmapCacheOption.Default;

			var bitmapDecoder =
				new IconBitmapDecoder(m, bitmapCreationOptions, bitmapCacheOption);

			return FindLargestIcon(bitmapDecoder.Frames);
		}
	}
}
