/*
 * Covers main-window initialization helpers, the status and button display, the message list and
 * the drawing of inspection results. Detection start and stop events rerun UpdateButtons, so the
 * buttons always follow MainDetectMgr.IsStarted. Device and scanner callbacks reach the UI through
 * AppendMessage or BeginInvoke, because they may arrive on other threads. FrmMain_FormClosed
 * removes every subscription, so no handler runs against the closed form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using SysaLix.AfterDieCuttingInspectionSystem.Notification;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Notification;
using SysaLix.MultiLanguage;

namespace SysaLix.AfterDieCuttingInspectionSystem
{
    /// <summary>
    /// 主界面：初始化、状态显示与消息
    /// </summary>
    public partial class FrmMain
    {
        /// <summary>
        /// 消息列表最多保留的行数
        /// </summary>
        private const int MaxMessageCount = 500;

        #region Init

        private void InitGlobalSetting()
        {
            MultiLanguageManager.Init();
        }

        /// <summary>
        /// 每个图像处理流程的相机使用其第一个相机配置，已连接的相机同时写入其参数
        /// </summary>
        private void InitImageProcessFlow()
        {
            // Only key 0 of CameraConfigs is used. A flow with no camera or no entry 0 keeps
            // whatever config its camera already has.
            foreach (var flow in ProjectManager.CurrentProject.ImageProcessFlows)
            {
                if (flow.Camera != null && flow.CameraConfigs.TryGetValue(0, out var config))
                {
                    flow.Camera.Config = config;
                    if (flow.Camera.Connected)
                    {
                        // Only a connected camera has the parameters written to it here; an
                        // unconnected camera just holds the config object.
                        flow.Camera.StoreCameraParam();
                    }
                }
            }
        }

        private string GetVersionNumber()
        {
            // Prefixes the executing assembly's version with V, using all of its components.
            return "V" + Assembly.GetExecutingAssembly().GetName().Version;
        }

        #endregion

        #region UI

        /// <summary>
        /// 联机时可开始/停止检测，离线时只能检测本地图片
        /// </summary>
        private void UpdateButtons(bool online)
        {
            // _offlineMode is kept as the inverse of the online flag passed in.
            _offlineMode = !online;
            var started = MainDetectMgr.IsStarted;
            barOfflineMode.Caption = online ? _onlineModeText : _offlineModeText;
            // Starting needs online mode and no running detection. Stopping depends only on
            // whether detection is running, so a running detection can be stopped even in offline
            // mode. Local-image detection is allowed whenever nothing is running.
            biStartDetection.Enabled = online && !started;
            pmbiStartDetection.Enabled = online && !started;
            biStopDetection.Enabled = started;
            btnDetectLocalImage.Enabled = !started;
        }

        /// <summary>
        /// 添加一行消息，可在任意线程调用
        /// </summary>
        private void AppendMessage(string message)
        {
            if (InvokeRequired)
            {
                // From a worker thread the message is queued to the UI thread and this call
                // returns at once, before the line is added.
                BeginInvoke(new Action<string>(AppendMessage), message);
                return;
            }
            lbMessage.Items.Add($"{DateTime.Now:HH:mm:ss} {message}");
            // Removes the oldest lines so at most MaxMessageCount remain. Adding the 501st line
            // drops the first one.
            while (lbMessage.Items.Count > MaxMessageCount)
            {
                lbMessage.Items.RemoveAt(0);
            }
            // Scrolls so the newest line is visible.
            lbMessage.TopIndex = lbMessage.Items.Count - 1;
        }

        private void UpdateStatistics(Statistics statistics, DetectionObject detectionObject)
        {
            lcTotalCount.Text = statistics.Total.ToString();
            lcNgCount.Text = statistics.NgCount.ToString();
            // Yield is a fraction, so 0.9876 is shown as 98.76%.
            lcYield.Text = $"{statistics.Yield * 100:F2}%";
            // ElapsedTime is divided by 1000.0 and shown with one decimal; for example, 2340 shows
            // as 2.3. Without a detection object the text is 0.0.
            lcElapsedTime.Text = detectionObject == null ? "0.0" : $"{detectionObject.ElapsedTime / 1000.0:F1}";
        }

        /// <summary>
        /// 在检测图像上以OK/NG颜色标出各工件，NG工件标上序号
        /// </summary>
        private Bitmap GetDetectionResultImage(DetectionObject detectionObject)
        {
            if (detectionObject.Image == null)
            {
                return null;
            }
            // Draws onto a new 24-bit RGB bitmap, so the source image is left unchanged and the
            // caller owns the returned bitmap.
            var image = new Bitmap(detectionObject.Image.Width, detectionObject.Image.Height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(image))
            {
                g.DrawImage(detectionObject.Image, 0, 0, image.Width, image.Height);
                var positions = SettingManager.ProjectSetting.WorkpiecePositions;
                for (var i = 0; i < positions.Count; i++)
                {
                    // Position index i is the key into WorkpieceNgResult. A missing key, or any
                    // value other than true, is drawn as OK.
                    var isNg = detectionObject.WorkpieceNgResult.TryGetValue(i, out var result) && result == true;
                    var vertexes = DeviceManager.Instance.GetVertexes(positions[i], out _);
                    g.DrawPolygon(isNg ? _ngPen : _okPen, vertexes);
                    if (isNg)
                    {
                        var text = (i + 1).ToString();
                        var size = g.MeasureString(text, _font);
                        // The label is 1-based and is centred on the area centre by subtracting
                        // half the measured text size; for example, index 2 is labelled 3.
                        g.DrawString(text, _font, _ngBrush, positions[i].center.X - size.Width / 2, positions[i].center.Y - size.Height / 2);
                    }
                }
            }
            return image;
        }

        private void TileControl_SelectedItemChanged(object sender, TileItemEventArgs e)
        {
            // Null when no tile is selected or the tile has no tag.
            _selectedAlgorithmToolId = e.Item?.Tag?.ToString();
        }

        #endregion

        #region Notification

        private void OnMotionCardConnectionStateChangedHandler(MotionCardConnectionStateChanged obj)
        {
            AppendMessage(obj.IsConnected ? "运动控制卡已连接" : "运动控制卡未连接");
        }

        private void BeforeDetectionStart(object sender, EventArgs e)
        {
            AppendMessage("开始检测");
        }

        private void AfterDetectionStart(object sender, EventArgs e)
        {
            UpdateButtons(!SettingManager.DeviceSetting.IsOffline);
        }

        private void BeforeDetectionStop(object sender, EventArgs e)
        {
            AppendMessage("停止检测");
        }

        private void AfterDetectionStop(object sender, EventArgs e)
        {
            UpdateButtons(!SettingManager.DeviceSetting.IsOffline);
        }

        private void BarCodeManager_BarCodeEventHandler(object sender, BarCodeEventArgs e)
        {
            // The edit value is set through BeginInvoke, because the scanner callback may run off
            // the UI thread.
            BeginInvoke(new Action(() => beiBarCode.EditValue = e.BarCode));
        }

        #endregion

        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The subscription list is cleared after unsubscribing, so the same handlers are not
            // removed twice.
            EventNotificationCenter.UnSubscribe(_eventSubcribes.ToArray());
            _eventSubcribes.Clear();
            MainDetectMgr.BeforeDetectionStartHandler -= BeforeDetectionStart;
            MainDetectMgr.AfterDetectionStartHandler -= AfterDetectionStart;
            MainDetectMgr.BeforeDetectionStopHandler -= BeforeDetectionStop;
            MainDetectMgr.AfterDetectionStopHandler -= AfterDetectionStop;
            BarCodeManager.BarCodeEventHandler -= BarCodeManager_BarCodeEventHandler;
        }
    }
}
