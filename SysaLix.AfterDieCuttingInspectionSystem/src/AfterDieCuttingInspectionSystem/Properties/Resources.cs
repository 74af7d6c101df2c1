/*
 * Exposes embedded PNG images as Bitmap properties. Each property loads a fresh Bitmap on every
 * access, so each caller owns and disposes its own copy.
 */
using System.Drawing;

namespace SysaLix.AfterDieCuttingInspectionSystem.Properties
{
    /// <summary>
    /// 程序的图片资源（嵌入的 Resources/*.png）
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap notify_error => Load(nameof(notify_error));

        internal static Bitmap notify_sucess => Load(nameof(notify_sucess));

        internal static Bitmap SysaLix32 => Load(nameof(SysaLix32));

        internal static Bitmap 单张取图 => Load(nameof(单张取图));

        internal static Bitmap state_off => Load(nameof(state_off));

        internal static Bitmap state_on => Load(nameof(state_on));

        internal static Bitmap state_ng => Load(nameof(state_ng));

        private static Bitmap Load(string name)
        {
            // The resource name is the namespace prefix, then the property name, then .png. A copy
            // is returned so the bitmap stays valid after the stream and source image are
            // disposed.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream($"SysaLix.AfterDieCuttingInspectionSystem.Resources.{name}.png"))
            using (var image = Image.FromStream(stream))
            {
                return new Bitmap(image);
            }
        }
    }
}
