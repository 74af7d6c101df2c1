/*
 * Holds the names shared by cameras, including the folder names for file-backed cameras. The full
 * folder paths are built once under the application base directory when the class is first used.
 */
using System;
using System.IO;

namespace SysaLix.EVSCore.Camera
{
    public static class CameraConstants
    {
        public const string Generic = nameof(Generic);

        public const string LocalFileCameraIdPrefix = "TrivalId";

        public const string LocalFileCameraDir = "LocalFileCameraDir";

        public const string LocalFileCamera3DDir = "LocalFileCamera3DDir";

        public static readonly string LocalFileCameraFolder =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LocalFileCameraDir);

        public static readonly string LocalFileCamera3DFolder =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LocalFileCamera3DDir);
    }
}
