/*
 * Grabs one image from a camera under a camera config. A disconnected camera is first initialized.
 * The trigger mode and source are applied when the caller asks for it, and a software trigger is
 * sent if configured. The 3D or 2D image is fetched within the timeout and wrapped as a BaseImage.
 * Every path ends in Finish, which may publish a failure message.
 */
using System;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSLib.Notification;
using SysaLix.Log;

namespace SysaLix.EVSLib.Cameras
{
    /// <summary>
    /// 相机取图：按相机配置从相机取一张图像
    /// </summary>
    public static class CameraCaptureImageMgr
    {
        /// <summary>
        /// 取一张图像。软触发的配置先发软触发；硬触发的配置等待外部信号，直到配置的超时时间。
        /// </summary>
        public static OperationResult<IImage> FetchSingleImage(FetchSingleImageParam param, ICamera camera, ICameraConfig config)
        {
            var result = new OperationResult<IImage>();
            // A missing camera or config fails early, yet still goes through Finish so the failure
            // can be announced.
            if (camera == null || config == null)
            {
                result.Message = $"CCD{param.CcdIndex + 1}没有相机或相机配置";
                return Finish(param, result);
            }

            try
            {
                // A camera not yet connected is connected and started first.
                if (!camera.Connected)
                {
                    var init = camera.Init();
                    if (!init.Success)
                    {
                        result.Message = "相机启动失败:" + init.Message;
                        return Finish(param, result);
                    }
                }

                var trigger = config.TriggerInfo;
                // Without IsCheckTrigger the camera keeps its current trigger mode and source.
                if (param.IsCheckTrigger)
                {
                    camera.SetTriggerMode(trigger.IsTriggerMode);
                    camera.SetTriggerSource(trigger.TriggerSource);
                }

                if (trigger.IsSoftwareTrigger)
                {
                    camera.SoftTrigger();
                }

                // A negative timeout becomes 0 before the uint cast; for example, -1 would
                // otherwise wrap to a very large wait.
                var timeout = (uint)Math.Max(0, trigger.FetchTimeoutInMs);
                if (camera.Is3DCamera)
                {
                    var image3D = camera.FetchImage3D(timeout);
                    // A success flag without image data still counts as a failure.
                    result.Success = image3D.Success && image3D.Data != null;
                    result.Message = image3D.Message;
                    if (result.Success)
                    {
                        result.Data = new BaseImage(camera.Id, param.CcdIndex, param.CameraConfigIndex, camera.Sequence, image3D.Data);
                    }
                }
                else
                {
                    var bitmap = camera.FetchImage(timeout);
                    result.Success = bitmap.Success && bitmap.Data != null;
                    result.Message = bitmap.Message;
                    if (result.Success)
                    {
                        result.Data = new BaseImage(camera.Id, param.CcdIndex, param.CameraConfigIndex, camera.Sequence, bitmap.Data);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"CCD{param.CcdIndex + 1}-{param.CameraConfigIndex + 1}取图出错", ex);
                // Exceptions become a failed result, so callers only need to check Success.
                result.Success = false;
                result.Message = "取图出错:" + ex.Message;
            }

            return Finish(param, result);
        }

        private static OperationResult<IImage> Finish(FetchSingleImageParam param, OperationResult<IImage> result)
        {
            // The failure message is published only when the caller asked for notification.
            if (!result.Success && param.IsNotify)
            {
                EventNotificationCenter.Publish(new MessageEvent { Message = $"CCD{param.CcdIndex + 1}取图失败:{result.Message}" });
            }
            return result;
        }
    }
}
