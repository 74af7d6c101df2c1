/*
 * Groups the images captured in one fetch, possibly from several cameras, with a caller Tag and a
 * Sequence number shared by the shots of one item. It owns the images, so Dispose releases every
 * non-null one. HasError treats an empty result as a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 采图结果数据
    /// </summary>
    public class FetchImageResult: IDisposable
    {
        /// <summary>
        /// 采图结果集，可同时采多相机
        /// </summary>
        public List<ICapturedImage> Images { get; set; } = new List<ICapturedImage>();

        /// <summary>
        /// 是否有错误，只要有一个图像采集失败，即认定为失败
        /// </summary>
        public bool HasError
        {
            get
            {
                if (Images.Count > 0)
                {
                    // An image counts as failed when it has neither a 2D bitmap nor a 3D image
                    // bitmap; a 3D-only capture with Image3D.Image set passes.
                    return Images.Any(x => x.BitmapImage == null && x.Image3D?.Image == null);
                }

                // An empty set means nothing was captured, so it is reported as an error.
                return true;
            }
        }

        public void Dispose()
        {
            // The setter allows a null list, so Dispose returns without doing anything in that
            // case.
            if (Images == null)
            {
                return;
            }

            foreach (var image in Images)
            {
                // Every captured image is disposed, including 3D-only images.
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// 用于标识唯一的结果数据
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 图像ID：每一件物料拍多照，是的多数据可以唯一标识为属于同一物料
        /// </summary>
        public long Sequence { get; set; }
    }

    /// <summary>
    /// 采图结果完成数据
    /// </summary>
    public class FetchImageResultEventArgs : EventArgs
    {
        /// <summary>
        /// CCD索引
        /// </summary>
        public int CcdIndex { get; set; }
    }
}
