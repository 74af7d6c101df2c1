/*
 * Immutable bundle of the four values that describe one single-image fetch: the image processing
 * flow index, the camera configuration (re-shoot) index, and two flags that are set once in the
 * constructor and only read afterwards.
 */
namespace SysaLix.EVSLib.Cameras
{
    /// <summary>
    /// 单张取图参数
    /// </summary>
    public class FetchSingleImageParam
    {
        /// <param name="ccdIndex">图像处理流程序号</param>
        /// <param name="cameraConfigIndex">相机配置(复拍)序号</param>
        /// <param name="isCheckTrigger">取图前按相机配置设置相机的触发模式和触发源</param>
        /// <param name="isNotify">取图失败时发送消息通知</param>
        public FetchSingleImageParam(int ccdIndex, int cameraConfigIndex, bool isCheckTrigger, bool isNotify)
        {
            CcdIndex = ccdIndex;
            CameraConfigIndex = cameraConfigIndex;
            IsCheckTrigger = isCheckTrigger;
            IsNotify = isNotify;
        }

        public int CcdIndex { get; }

        public int CameraConfigIndex { get; }

        public bool IsCheckTrigger { get; }

        public bool IsNotify { get; }
    }
}
