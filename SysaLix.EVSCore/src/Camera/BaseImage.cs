/*
 * Wraps one captured frame, either a 2D Bitmap or an Image3D, together with its camera id, CCD
 * index, config index, sequence number and capture time. Is3DImage and DisplayImage both favour
 * the 3D image whenever one is set. Dispose releases both images, and Clone builds a new wrapper
 * around a cloned image.
 */
using System;
using System.Drawing;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Camera
{
    [JsonSerializeFlag("0401a6ad-433a-461e-b4de-dec67848eb8d")]
    public class BaseImage : IImage
    {
        public BaseImage(string   cameraId,               int ccdIndex, int cameraConfigIndex,
                         long     sequence,               Bitmap image)
        {
            CameraId          = cameraId;
            CCDIndex          = ccdIndex;
            CameraConfigIndex = cameraConfigIndex;
            Sequence          = sequence;
            BitmapImage       = image;
            // DateTime.Now is local time taken when the wrapper is built, not when the frame was
            // exposed.
            CapturedTime      = DateTime.Now;
        }

        public BaseImage(string   cameraId,                 int ccdIndex, int cameraConfigIndex,
                         long     sequence,                 Image3D image3D)
        {
            CameraId          = cameraId;
            CCDIndex          = ccdIndex;
            CameraConfigIndex = cameraConfigIndex;
            Sequence          = sequence;
            Image3D           = image3D;
            CapturedTime      = DateTime.Now;
        }

        public string CameraId { get; set; }

        public int CCDIndex { get; set; }

        public int CameraConfigIndex { get; set; }

        public long Sequence { get; set; }

        public Bitmap BitmapImage { get; set; }

        public DateTime CapturedTime { get; set; }

        public string ErrorMessage { get; set; }

        public Image3D Image3D { get; set; }

        public bool Is3DImage => Image3D != null;

        /// <summary> UI显示用的图像可能是 2D, 也可能是 3D </summary>
        public Bitmap DisplayImage => Image3D != null ? Image3D.Image : BitmapImage;
        
        /// <summary>
        /// Disposes whichever images are present; the null-conditional calls let a 2D-only or
        /// 3D-only wrapper dispose without error.
        /// </summary>
        public virtual void Dispose()
        {
            BitmapImage?.Dispose();
            Image3D?.Dispose();
        }

        /// <summary>
        /// Takes the 3D branch whenever Image3D is set. The copy gets its own cloned image, a new
        /// CapturedTime from the constructor, and no ErrorMessage.
        /// </summary>
        public object Clone()
        {
            if (Image3D == null)
                return new BaseImage(CameraId, CCDIndex, CameraConfigIndex, Sequence, (Bitmap)BitmapImage.Clone());
            else
                return new BaseImage(CameraId, CCDIndex, CameraConfigIndex, Sequence, (Image3D)Image3D.Clone());
        }
    }
}
