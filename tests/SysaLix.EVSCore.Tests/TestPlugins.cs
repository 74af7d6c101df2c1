/*
 * Shared helpers for the core tests. Plugins runs the program's plug-in start-up once and hands
 * out factories. Images builds 8-bit gray bitmaps from a dense row-major byte array, and reads
 * them back the same way. Gray8 and Pixels are inverses: both walk the locked bitmap row by row
 * and copy exactly width bytes per row, skipping the padding the bitmap keeps after each row.
 */
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.ZoomLens;
using SysaLix.PluginCore;
using SysaLix.PluginCore.Plugin;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace SysaLix.EVSCore.Tests
{
    /// <summary>
    /// Fills the plug-in container once per test run, as the program does at start.
    /// </summary>
    public static class Plugins
    {
        /// <summary>
        /// Lazy runs Startup.Init at most once, even when tests on several threads call Get at the
        /// same time. The bool it returns only marks that start-up has run.
        /// </summary>
        private static readonly Lazy<bool> Started = new Lazy<bool>(() =>
        {
            Startup.Init(new[]
            {
                typeof(ICameraController), typeof(ICameraControllerFactory),
                typeof(IIOController), typeof(IIOControllerFactory),
                typeof(ILightController), typeof(ILightControllerFactory),
                typeof(IZoomLensController), typeof(IZoomLensControllerFactory),
                typeof(IAlgorithmController), typeof(IAlgorithmControllerFactory),
            });
            return true;
        });

        public static T Get<T>()
        {
            // Reading Value forces start-up before the plug-in manager is asked for a factory. The
            // discard keeps the read without needing a variable.
            _ = Started.Value;
            return PluginManager.Instance.GetFactory<T>();
        }

        public const string VirtualIoId = "SysaLix 示例科技 - Virtual IO 虚拟IO";
    }

    public static class Images
    {
        public static Bitmap Gray8(int width, int height, byte value)
        {
            // Fills a dense width*height array with the one value, then reuses the array overload.
            // For example, 4x2 with value 7 gives eight 7s.
            var pixels = new byte[width * height];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = value;
            return Gray8(width, height, pixels);
        }

        /// <summary>
        /// An 8-bit gray image from its values, row by row without padding.
        /// </summary>
        public static Bitmap Gray8(int width, int height, byte[] pixels)
        {
            var bitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ImageUtility.SetGray8Palette(bitmap);
            var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            // Bitmap rows start Stride bytes apart, and Stride is rounded up to a multiple of
            // four. A width of 102 therefore leaves two padding bytes per row, so each row is
            // copied on its own to keep those bytes out of the source array.
            for (int y = 0; y < height; y++)
                Marshal.Copy(pixels, y * width, data.Scan0 + y * data.Stride, width);
            bitmap.UnlockBits(data);
            return bitmap;
        }

        /// <summary>
        /// Gray values of an 8-bit image, row by row without padding.
        /// </summary>
        public static byte[] Pixels(Bitmap bitmap)
        {
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            // The array holds no padding, so a bitmap made by Gray8 reads back to the very array
            // it was built from.
            var result = new byte[bitmap.Width * bitmap.Height];
            for (int y = 0; y < bitmap.Height; y++)
                Marshal.Copy(data.Scan0 + y * data.Stride, result, y * bitmap.Width, bitmap.Width);
            bitmap.UnlockBits(data);
            return result;
        }
    }
}
