/*
 * Inspects one material at a time. Frames come either from the background camera loop or from
 * grouped local image files. Each frame is saved raw if the setting asks for it, then
 * preprocessed. StitchHelper joins the frames into one large image. Each workpiece is then cut
 * from that image and judged by the algorithm tools of the camera whose view holds it. DoDetect
 * holds a lock for the whole material and shares the sequence counter and run folder with the path
 * helpers. Progress goes out as notifications: Detecting, DetectionStarted, Ok or Ng,
 * DetectionFinished and a tool refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SysaLix.AfterDieCuttingInspectionSystem.Notification;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Cameras;
using SysaLix.EVSLib.Notification;
using SysaLix.Log;
using static AnalyseArea.Environment;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 主检测管理：检测。开始检测后按IO设置的相机自动拍照周期软触发各流程的相机，
    /// 取得的图像拼成大图后逐个工件检测；检测在线程池的工作线程(TPLUtils设置)上运行。
    /// </summary>
    public static partial class MainDetectMgr
    {
        /// <summary>
        /// 截取工件图像时四周多取的背景宽度(像素)
        /// </summary>
        private const int WorkpieceMargin = 20;

        /// <summary>
        /// 截取工件图像时超出大图部分填充的灰度(背光的亮背景)
        /// </summary>
        private const byte BackgroundValue = 255;

        /// <summary>
        /// Serializes DoDetect, so the camera loop and local-image detection never interleave
        /// materials or the shared DetectingObject.
        /// </summary>
        private static readonly object DetectLocker = new object();
        /// <summary>
        /// Material counter, raised with Interlocked, so the first material is 1. Nothing shown
        /// resets it between runs.
        /// </summary>
        private static long _sequence;
        /// <summary>
        /// Run folder name, set when the class loads so Detect without NewRun still has a folder.
        /// NewRun replaces it.
        /// </summary>
        private static string _runName = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
        /// <summary>
        /// Token source of the running camera loop; null when no loop has been started or after
        /// StopCameraLoop.
        /// </summary>
        private static CancellationTokenSource _cameraLoopCts;

        /// <summary>
        /// 检测一个物料：frames为各图像处理流程的图像(序号为流程序号)，检测完后释放。
        /// 依次发布开始检测和检测完成通知。
        /// </summary>
        public static Task<DetectionObject> Detect(Bitmap[] frames)
        {
            // The default scheduler runs the work on a pool thread even when called from the UI
            // thread. The task takes no cancellation.
            return Task.Factory.StartNew(() => DoDetect(frames), CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// 检测本地图片：按文件名顺序，每(流程数)张图片作为各流程的图像检测一个物料
        /// </summary>
        /// <returns>检测的物料个数</returns>
        public static Task<int> DetectLocalImages(string[] files)
        {
            // Read on the calling thread, so a project switch during the task does not change the
            // group size.
            var flowCount = ProjectManager.CurrentProject.ImageProcessFlows.Count;
            // Each local batch gets its own image folder, so earlier NG images are kept.
            NewRun();
            return Task.Factory.StartNew(() =>
            {
                // Ordinal, case-insensitive name order pairs files with flows, so "img10" sorts
                // before "img2". With two flows, a1, A2, a3, a4 give the groups (a1, A2) and (a3,
                // a4).
                var ordered = files.OrderBy(x => x, StringComparer.OrdinalIgnoreCase).ToArray();
                var count = 0;
                // Only whole groups are detected. With 7 files and 3 flows, i takes the values 0
                // and 3, then 6+3>7 stops the loop, and one file is reported below.
                for (int i = 0; i + flowCount <= ordered.Length; i += flowCount)
                {
                    var frames = ordered.Skip(i).Take(flowCount).Select(ImageUtility.LoadBitmapFromFile).ToArray();
                    // A group with an unreadable file is skipped and left out of the returned
                    // count.
                    if (frames.Any(x => x == null))
                    {
                        DeviceManager.SendMessage("图像读取失败:" + string.Join(",", ordered.Skip(i).Take(flowCount).Select(Path.GetFileName)));
                        continue;
                    }
                    // DoDetect disposes the frames it is given.
                    DoDetect(frames);
                    count++;
                }
                if (ordered.Length % flowCount != 0)
                {
                    DeviceManager.SendMessage($"图片个数({ordered.Length})不是相机个数({flowCount})的整数倍，最后{ordered.Length % flowCount}张未检测");
                }
                return count;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// 工件的NG图片路径：程序目录下 NgImages\项目名\本次检测的开始时间\物料序号_工件序号(从1开始).格式，
        /// 设置了以条码作为图片文件名时为 条码_物料序号_工件序号.格式
        /// </summary>
        public static string GetNgImagePath(DetectionObject detectionObject, int index)
        {
            // Example: run folder R, material 5, workpiece 2, format "png" gives
            // NgImages\<project>\R\5_2.png. The format has no leading dot.
            return GetImagePath(detectionObject, index.ToString(), LoadProjectSetting().SaveNGImageFormat);
        }

        private static string GetImagePath(DetectionObject detectionObject, string suffix, string format)
        {
            // ImageName already holds the run folder and the sequence or barcode prefix; suffix is
            // the workpiece number or CCD name.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NgImages", ProjectManager.CurrentProject.Name, $"{detectionObject.ImageName}_{suffix}.{format}");
        }

        /// <summary>
        /// 开始一次检测(开始检测或检测本地图片)，这次的图片另存一个目录，不覆盖以前的图片
        /// </summary>
        private static void NewRun()
        {
            // Millisecond timestamp; two runs started in the same millisecond share a folder.
            _runName = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
        }

        private static EVSLib.Settings.ProjectSetting LoadProjectSetting()
        {
            return ProjectManager.CurrentProject.LoadSetting<EVSLib.Settings.ProjectSetting>(ProjectSettingType.Default, false);
        }

        private static DetectionObject DoDetect(Bitmap[] frames)
        {
            lock (DetectLocker)
            {
                // Copied once, so changes to the settings during detection cannot change the
                // workpiece count or the result indexes.
                var positions = SettingManager.ProjectSetting.WorkpiecePositions.ToList();
                var setting = LoadProjectSetting();
                var detectionObject = new DetectionObject(Interlocked.Increment(ref _sequence), positions.Count) { AreaInfos = positions };
                var barCode = BarCodeManager.CurrentBarCode;
                // The barcode is read when detection starts. Barcode "ABC" with sequence 7 gives
                // R\ABC_7; an empty barcode gives R\7.
                detectionObject.ImageName = Path.Combine(_runName, setting.UsingBarCodeAsImageFileName && !string.IsNullOrEmpty(barCode)
                    ? $"{barCode}_{detectionObject.Sequence}"
                    : detectionObject.Sequence.ToString());
                // Set before the notifications, so their handlers already see the new material.
                DeviceManager.Instance.DetectingObject = detectionObject;
                EventNotificationCenter.Publish(new DeviceStateChanged { State = DeviceState.Detecting });
                // Sent synchronously, so the main window clears its canvas before the result arrives.
                EventNotificationCenter.Send(new DetectionEventNotificationData
                {
                    Type = DetectionEventNotificationData.EventType.DetectionStarted,
                    DetectionObject = detectionObject,
                });

                // frames[i] belongs to the i-th flow in Index order, not to the flow whose Index
                // equals i.
                var flows = ProjectManager.CurrentProject.ImageProcessFlows.OrderBy(x => x.Index).ToList();
                for (int i = 0; i < frames.Length; i++)
                {
                    // Frames beyond the number of flows get no flow; no preprocessing runs on them
                    // and their CCD name falls back to i+1.
                    var flow = i < flows.Count ? flows[i] : null;
                    // Flow Index 0 gives "CCD1". The name is the suffix of raw image files and the
                    // prefix of messages.
                    var ccd = $"CCD{(flow?.Index ?? i) + 1}";
                    if (setting.SaveRawImage)
                    {
                        // The raw image is saved before preprocessing changes it.
                        SaveImage(frames[i], GetImagePath(detectionObject, ccd, setting.SaveRawImageFormat), setting.SaveRawImageResolution);
                    }
                    // The camera config's preprocessors, as their preview in camera setup shows.
                    var preprocessors = flow?.Camera?.Config?.Preprocessors;
                    if (preprocessors != null && preprocessors.GetPreprocessors().Any())
                    {
                        var processed = preprocessors.Run(frames[i], null, null);
                        // On failure the unprocessed frame stays in place and detection goes on.
                        if (!processed.Success)
                        {
                            DeviceManager.SendMessage($"{ccd}预处理失败:{processed.Message}");
                        }
                        else if (processed.Data != frames[i])
                        {
                            // The old frame is disposed only when preprocessing returned a
                            // different bitmap, so one object is never disposed twice.
                            frames[i].Dispose();
                            frames[i] = processed.Data;
                        }
                    }
                }
                var large = StitchHelper.Instance.Stitch(frames, out var error);
                // The frames are disposed whether or not stitching succeeded. The large image does
                // not use them afterwards.
                foreach (var frame in frames)
                {
                    frame.Dispose();
                }
                if (large == null)
                {
                    // Without an image nothing can be judged good, so every workpiece is NG.
                    DeviceManager.SendMessage($"物料{detectionObject.Sequence}拼图失败:{error}");
                }

                // The results are filled in a new dictionary and set at the end, so readers of the
                // detecting object never see it change under them.
                var results = new Dictionary<int, bool?>();
                // Results use 0-based keys. DetectWorkpiece gets a 1-based number for messages and
                // file names.
                for (int i = 0; i < positions.Count; i++)
                {
                    // When the large image is missing, the short-circuit skips DetectWorkpiece and
                    // records NG.
                    var ng = large == null || DetectWorkpiece(large, positions[i], flows, detectionObject, i + 1, setting);
                    results[i] = ng;
                    // Yield counts every workpiece, not every material.
                    DeviceManager.Instance.Yield.Increment(ng);
                }
                detectionObject.WorkpieceNgResult = results;

                // The large image now belongs to the detection object; it is not disposed here.
                detectionObject.Image = large;
                detectionObject.EndTime = DateTime.Now;
                LoggerHelper.Info($"物料{detectionObject.Sequence}检测完成，NG:{detectionObject.IsNg}");
                EventNotificationCenter.Publish(new DeviceStateChanged { State = detectionObject.IsNg ? DeviceState.Ng : DeviceState.Ok });
                EventNotificationCenter.Publish(new DetectionEventNotificationData
                {
                    Type = DetectionEventNotificationData.EventType.DetectionFinished,
                    DetectionObject = detectionObject,
                });
                // Sent after the tools have run, so the tool views show this material's results.
                EventNotificationCenter.Publish(new AlgorithmToolAppearanceRefreshNotificationData());
                return detectionObject;
            }
        }

        /// <summary>
        /// 用工件所在相机流程的各算法工具检测工件区域的图像，任一工具NG则工件NG；NG时按项目设置保存工件图像
        /// </summary>
        /// <returns>是否NG</returns>
        private static bool DetectWorkpiece(Bitmap large, AreaInfo area, List<EVSLib.Project.ImageProcessFlowConfig> flows, DetectionObject detectionObject, int index, EVSLib.Settings.ProjectSetting setting)
        {
            // A workpiece that cannot be cut out counts as NG.
            if (!Instance.getArea(large, area, out var crop, PointF.Empty, BackgroundValue, WorkpieceMargin, WorkpieceMargin))
            {
                DeviceManager.SendMessage($"工件{index}图像截取失败:{LastError}");
                return true;
            }

            using (crop)
            {
                // The flows are ordered by Index, as the frames that were stitched.
                var flow = flows.ElementAtOrDefault(StitchHelper.Instance.GetFlowIndex(area.center));
                var ng = false;
                // Disabled tools are skipped. All enabled tools run even after one reports NG, so
                // each holds this material's result.
                foreach (var tool in flow?.AlgorithmTools.Where(x => !x.IsDisabled) ?? Enumerable.Empty<EVSCore.AlgorithmTools.IAlgorithmTool>())
                {
                    tool.Sequence = detectionObject.Sequence;
                    // Each tool gets its own clone, because the using block disposes crop when the
                    // method returns.
                    tool.SetImage((Bitmap)crop.Clone());
                    tool.Run();
                    ng |= tool.IsNg;
                }

                if (ng && setting.SaveNGImage)
                {
                    // The saved NG image is the crop, including its margin.
                    SaveImage(crop, GetNgImagePath(detectionObject, index), setting.SaveNGImageResolution);
                }
                return ng;
            }
        }

        /// <summary>
        /// Errors are logged and not thrown, so a failing save never stops detection.
        /// </summary>
        private static void SaveImage(Bitmap image, string path, int resolution)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // resolution is a power-of-two reduction: 0 keeps the full size, 1 halves it, 2
                // quarters it. For example, 2448x2048 with resolution 2 is saved as 612x512. A
                // negative value counts as 0, and each side is at least 1 pixel.
                var scale = 1 << Math.Max(0, resolution);
                using (var saved = new Bitmap(image, Math.Max(1, image.Width / scale), Math.Max(1, image.Height / scale)))
                {
                    saved.Save(path, Path.GetExtension(path).TrimStart('.').ToImageFormat());
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"保存图片({path})出错", ex);
            }
        }

        private static void StartCameraLoop()
        {
            // The loop captures this local source, so it keeps its token after the field is
            // replaced or cleared.
            var cts = new CancellationTokenSource();
            _cameraLoopCts = cts;
            // LongRunning gives the blocking loop its own thread instead of holding a pool thread.
            Task.Factory.StartNew(() => CameraLoop(cts.Token), cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        private static void StopCameraLoop()
        {
            // Cancel is seen between materials or wakes the wait early; a material already being
            // detected is finished.
            _cameraLoopCts?.Cancel();
            _cameraLoopCts = null;
        }

        private static void CameraLoop(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // The project and interval are read on every cycle, so setting changes apply from
                // the next material.
                var project = ProjectManager.CurrentProject;
                var interval = project.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false).CameraAutoTriggerInterval;
                var frames = FetchFrames(project.ImageProcessFlows.OrderBy(x => x.Index).ToList());
                if (frames == null)
                {
                    // A camera that gives no image stops the detection, as the line cannot go on.
                    Stop();
                    return;
                }

                DoDetect(frames);
                // The wait starts after detection, so one cycle lasts the detection time plus the
                // interval. Cancellation ends the wait at once.
                token.WaitHandle.WaitOne(interval);
            }
        }

        private static Bitmap[] FetchFrames(List<EVSLib.Project.ImageProcessFlowConfig> flows)
        {
            // The light is triggered once before all cameras are grabbed.
            DeviceManager.Instance.TriggerLight();
            var frames = new Bitmap[flows.Count];
            for (int i = 0; i < flows.Count; i++)
            {
                // Grabbed as camera setup grabs, by the trigger settings of the camera's config.
                var camera = flows[i].Camera;
                var result = CameraCaptureImageMgr.FetchSingleImage(new FetchSingleImageParam(flows[i].Index, 0, false, false), camera, camera?.Config);
                if (!result.Success)
                {
                    DeviceManager.SendMessage($"CCD{flows[i].Index + 1}取图失败:{result.Message}");
                    // Frames grabbed before the failing camera are disposed; later slots are still
                    // null.
                    foreach (var frame in frames)
                    {
                        frame?.Dispose();
                    }
                    return null;
                }
                // A 3D camera's frame is its picture.
                frames[i] = result.Data.DisplayImage;
            }
            return frames;
        }
    }
}
