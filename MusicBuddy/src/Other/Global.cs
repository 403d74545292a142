/*
 * Holds app-wide settings and two helpers: one builds the dated path of the log file, and the
 * other copies the pixels of a GDI+ bitmap into a WPF BitmapSource.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Media.Imaging;

namespace MusicBuddy.Other
{
    public static class Global
    {
        public static string DefaultSongFileName = "currentsong.txt";
        public static bool MinSizePopup = false;

        /// <summary>
        /// The path is relative to the working directory and takes the local date at the time of
        /// the call, so calls on different days give different files.
        /// </summary>
        public static string LogFileName()
        {
            DateTime now = DateTime.Now;
            string format = "yyyy-MM-dd";
            return "logs\\" + now.ToString(format) + "_log.xml";
        }

        public static BitmapSource CreateBitmapSourceFromGdiBitmap(Bitmap bitmap)
        {
            if (bitmap == null)
                throw new ArgumentNullException(nameof(bitmap));
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locking as 32bppArgb converts any source format into the byte order that WPF's
            // Bgra32 reads, so the two formats match.
            BitmapData bitmapdata = bitmap.LockBits(rectangle, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            try
            {
                // 4 bytes per pixel, so 16 by 16 gives 1024.
                int bufferSize = rectangle.Width * rectangle.Height * 4;
                return BitmapSource.Create(bitmap.Width, bitmap.Height, bitmap.HorizontalResolution, bitmap.VerticalResolution, System.Windows.Media.PixelFormats.Bgra32, null, bitmapdata.Scan0, bufferSize, bitmapdata.Stride);
            }
            finally
            {
                // The finally block unlocks the bitmap even if BitmapSource.Create throws.
                bitmap.UnlockBits(bitmapdata);
            }
        }
    }
}
