/*
 * Binds one camera's configuration to the camera settings tabs and pushes edits back into
 * CameraConfig and the live Camera. The Set* methods copy stored trigger, lighting and zoom lens
 * values into the editors. The selection handlers cascade brand to model to camera ID to pixel
 * format, each clearing and refilling the next list. They pick a first entry only once
 * _initialized is set, so stored values can be applied during loading. Parameter handlers call
 * UpdateCameraBase and then a Camera setter, and the zoom lens port handler recreates and
 * initializes the lens peripheral. UpdateCameraConfig gathers every tab into CameraConfig and
 * gives the camera a serialized clone.
 */
using SysaLix.EasyVisionSystem.AppCode;
using SysaLix.EasyVisionSystem.Notification;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Camera.Default;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.ZoomLens;
using SysaLix.EVSLib.Cameras;
using SysaLix.EVSLib.Common;
using SysaLix.EVSLib.Message;
using SysaLix.Log;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using Newtonsoft.Json;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace SysaLix.EasyVisionSystem.UserControls
{
    public partial class CameraSettingView : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Copies CameraConfig.TriggerInfo into the trigger tab editors. The tab's first child
        /// control is enabled while the values are written, and afterwards stays enabled only when
        /// IsFirstConfig is true. Elapsed time is the difference of two Environment.TickCount
        /// readings, logged in milliseconds.
        /// </summary>
        private void SetCameraTrigger()
        {
            var currentTickCount = Environment.TickCount;
            var dataLayoutControl = xtraTabPageTrigger.Controls[0];
            dataLayoutControl.Enabled = true;
            var triggerInfo = CameraConfig.TriggerInfo;
            radioTriggerMode.EditValue = triggerInfo.IsTriggerMode;
            cmbTriggerSource.Text = triggerInfo.TriggerSource;
            lookUpInputChannel.EditValue = triggerInfo.InputChannel;
            lookUpOutputChannel.EditValue = triggerInfo.OutputChannelAfterFetchingImage;
            txtFetchTimeoutInMs.EditValue = triggerInfo.FetchTimeoutInMs;
            lookUpOutputChannelBeforeFetchingImage.EditValue = triggerInfo.OutputChannelBeforeFetchingImage;
            lookUpOutputChannelAfterCameraReady.EditValue = triggerInfo.OutputChannelAfterCameraReady;
            spnedtSingalNeglectCount.EditValue = CameraConfig.TriggerInfo.IgnoreSingalCount;
            dataLayoutControl.Enabled = IsFirstConfig;
            LoggerHelper.Debug(
                    $"CCD{CcdIndex}-{CameraConfig.Index} SetTrigger Trigger Finished {Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// Hands the stored light settings to the lighting control; UpdateCameraLight reads them
        /// back with GetConfigData.
        /// </summary>
        private void SetCameraLight()
        {
            var currentTickCount = Environment.TickCount;
            _lightingControl.InitFormData(CameraConfig.LightSettings);
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} SetLight Trigger Finished {Environment.TickCount - currentTickCount}ms");
        }

        /// <summary>
        /// Selects the stored brand and COM port only when they appear in the combo lists. IndexOf
        /// returns -1 for an unknown value, so a port no longer present leaves the current
        /// selection unchanged. Brand is set before port because the brand handler resets the port
        /// selection. Selecting a port then recreates the lens in
        /// cmbZoomLensControllerPort_SelectedIndexChanged.
        /// </summary>
        private void SetZoomLens()
        {
            var currentTickCount = Environment.TickCount;
            ZoomLensSetting zoomLensSetting = CameraConfig.ZoomLensSetting;
            var brandIndex = cmbZoomLensControllerBrand.Properties.Items.IndexOf(zoomLensSetting.Model.Id);
            if (brandIndex >= 0)
            {
                cmbZoomLensControllerBrand.SelectedIndex = brandIndex;
            }

            var portIndex = cmbZoomLensControllerPort.Properties.Items.IndexOf(zoomLensSetting.COMPort);
            if (portIndex >= 0)
            {
                cmbZoomLensControllerPort.SelectedIndex = portIndex;
            }

            spinZoomLensTimeoutMs.EditValue = zoomLensSetting.TimeoutInMs;
            spnZoomLensPosition.EditValue = zoomLensSetting.Position;
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} SetZoomLens Trigger Finished {Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// Refills the model list with the models the camera factory supports for the chosen brand.
        /// Before initialization no model is selected, so loading code can set the stored one.
        /// Afterwards the first model is chosen, or -1 when the brand has none, which raises the
        /// model handler in turn.
        /// </summary>
        private void cmbBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbModel.Properties.Items.Clear();
            cmbModel.SelectedIndex = -1;
            var supportedCameraModels = PluginManager.Instance.GetFactory<ICameraControllerFactory>()
                .GetSupportedModels(cmbBrand.Text);
            cmbModel.Properties.Items.AddRange(supportedCameraModels);
            if (_initialized)
            {
                cmbModel.SelectedIndex = cmbModel.Properties.Items.Count > 0 ? 0 : -1;
            }
        }
        /// <summary>
        /// Looks up the controller for the brand and model pair. It then switches the layout
        /// between 3D network cameras, which show IP and Connect rows, and other cameras, which
        /// show ID, format, size, exposure, gain, gamma and delay rows.
        /// </summary>
        private void cmbModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            var cameraController = PluginManager.Instance.GetFactory<ICameraControllerFactory>().GetController(
                new CameraModel(cmbBrand.Text, cmbModel.Text).Id);
            // No controller while the model list is being cleared or refilled.
            if (cameraController == null)
            {
                return;
            }
            // A 3D model counts as a network camera unless its brand is the local-file 3D
            // controller, which keeps the regular rows.
            var isIpCamera = cameraController.Model.Is3DCamera && cameraController.Model.Brand != LocalFileCamera3DController.Brand;
            var visIpLayout = isIpCamera ? LayoutVisibility.Always : LayoutVisibility.Never;
            var unVisIpLayout = isIpCamera ? LayoutVisibility.Never : LayoutVisibility.Always;
            ctrlItemId.Visibility = unVisIpLayout;
            ctrlItemPixelFormat.Visibility = unVisIpLayout;
            ctrlItemImageSize.Visibility = unVisIpLayout;
            ctrlItemWidth.Visibility = unVisIpLayout;
            ctrlItemHeight.Visibility = unVisIpLayout;
            ctrlItemExposure.Visibility = unVisIpLayout;
            ctrlItemExposureDigital.Visibility = unVisIpLayout;
            spcItemGain.Visibility = unVisIpLayout;
            ctrlItemGain.Visibility = unVisIpLayout;
            ctrlItemGainDigital.Visibility = unVisIpLayout;
            spcItemGain.Visibility = unVisIpLayout;
            ctrlItemGamma.Visibility = unVisIpLayout;
            ctrlItemGammaDigital.Visibility = unVisIpLayout;
            spcItemGamma.Visibility = unVisIpLayout;
            ctrlItemDelay.Visibility = unVisIpLayout;
            ctrlItemDelayDigital.Visibility = unVisIpLayout;
            spcItemDelay.Visibility = unVisIpLayout;
            ctrlItemIp.Visibility = visIpLayout;
            ctrlItemConnect.Visibility = visIpLayout;
            // The ID list is cleared for both kinds of camera. Only non-network models refill it,
            // because network cameras are addressed by IP instead.
            cmbID.Properties.Items.Clear();

            if (!isIpCamera)
            {
                // Asks the controller for its connected cameras and adds each camera's Id as a
                // selectable entry.
                var connectedCameras = PluginManager.Instance.GetFactory<ICameraControllerFactory>().GetController(
                    new CameraModel(cmbBrand.Text, cmbModel.Text).Id).GetConnectedCameras();
                foreach (var camera in connectedCameras)
                {
                    cmbID.Properties.Items.Add(camera.Id);
                }
            }
            else
            {
                // Network cameras have no list entry, so the ID text is cleared and
                // UpdateCameraBase runs directly from the other editors.
                txtId.Text = string.Empty;
                UpdateCameraBase();
            }
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} cmbModel_SelectedIndexChanged Trigger To GetConnectedCameras Finished,{Environment.TickCount - currentTickCount}ms");
            // After loading, selecting the first ID raises cmbID_SelectedIndexChanged, continuing
            // the cascade down to the pixel format.
            if (_initialized)
            {
                cmbID.SelectedIndex = cmbID.Properties.Items.Count > 0 ? 0 : -1;
            }
        }

        /// <summary>
        /// For a real selection, writes the editors into CameraConfig and raises the base-info
        /// event. It then reloads the pixel formats from Camera and finally refreshes the parameter
        /// editors through UpdateCameraParams.
        /// </summary>
        private void cmbID_SelectedIndexChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            if (cmbID.SelectedIndex >=0) {
                UpdateCameraBase();
                OnCameraBaseInfoChangedHandler();
            }
            cmbPixelFormat.Properties.Items.Clear();
            cmbPixelFormat.SelectedIndex = -1;
            // Formats are read from Camera after UpdateCameraBase, so they reflect the camera for
            // the newly selected ID.
            cmbPixelFormat.Properties.Items.AddRange(Camera.GetSupportedPixelFormats());
            if (_initialized)
            {
                cmbPixelFormat.SelectedIndex = cmbPixelFormat.Properties.Items.Count > 0 ? 0 : -1;
            }
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} cmbID_SelectedIndexChanged Trigger To InitCamera And GetSupportedPixelFormat Finished,{Environment.TickCount - currentTickCount}ms");
            UpdateCameraParams(CameraConfig);
        }
        /// <summary>
        /// Writes the editors into CameraConfig and applies the pixel format between Stop and
        /// Start, so acquisition is not running while the format changes.
        /// </summary>
        private void cmbPixelFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            UpdateCameraBase();
            Camera.Stop();
            Camera.SetPixelFormat(CameraConfig.CameraParamInfo.PixelFormat);
            Camera.Start();
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} cmbPixelFormat_SelectedIndexChanged Trigger To SetPixelFormat Finished,{Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// Exposure presets are fractions of a second written as "a/b" and converted to
        /// microseconds. For example, "1/100" gives 1*1000000/100 = 10000, and "1/3" truncates to
        /// 333333. Text without exactly one slash is ignored. Assigning spnedtExposure.Value raises
        /// its own handler, which sends the exposure to the camera.
        /// </summary>
        private void cmbExposure_SelectedIndexChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            var parts = cmbExposure.Text.Split('/');
            if (parts.Length == 2)
            {
                var newvalue = Convert.ToInt32(parts[0]) * 1000000 / Convert.ToInt32(parts[1]);
                spnedtExposure.Value = newvalue;
                LoggerHelper.Debug(
                    $"CCD{CcdIndex}-{CameraConfig.Index} cmbExposure_SelectedIndexChanged Trigger Finished,{Environment.TickCount - currentTickCount}ms");
            }
        }

        /// <summary>
        /// UpdateCameraBase fills CameraParamInfo from the editors, so ExposureInUs already holds
        /// the spin value when it reaches the camera.
        /// </summary>
        private void spnedtExposure_EditValueChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            UpdateCameraBase();
            Camera.SetExposure(CameraConfig.CameraParamInfo.ExposureInUs);
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} spnedtExposure_EditValueChanged Trigger To SetExposure Finished,{Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// The track bar and spin editor mirror each other. The track bar writes the spin value,
        /// and the spin handler writes the config value back to the track bar, so either control
        /// can drive the change.
        /// </summary>
        private void trackBarGain_EditValueChanged(object sender, EventArgs e)
        {
            spnedtGain.Value = trackBarGain.Value;
        }
        private void spnedtGain_EditValueChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            UpdateCameraBase();
            // The cast truncates a fractional gain for the track bar, for example 5.7 shows as 5,
            // while the camera receives 5.7.
            trackBarGain.Value = (int) CameraConfig.CameraParamInfo.Gain;
            Camera.SetGain(CameraConfig.CameraParamInfo.Gain);
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} spnedtGain_EditValueChanged Trigger To SetGain Finished,{Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// The gamma track bar works in tenths: position 15 becomes gamma 1.5.
        /// </summary>
        private void trackBarGamma_EditValueChanged(object sender, EventArgs e)
        {
            spnedtGamma.Value = trackBarGamma.Value / 10m;
        }
        private void spnedtGamma_EditValueChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            UpdateCameraBase();
            // Only the first gamma entry is shown and sent. For example, 1.2 times 10 gives track
            // position 12.
            trackBarGamma.Value = (CameraConfig.CameraParamInfo.Gamma[0] * 10).ParseInt();
            Camera.SetGamma(CameraConfig.CameraParamInfo.Gamma[0]);
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} spnedtGamma_EditValueChanged Trigger To SetGamma Finished,{Environment.TickCount - currentTickCount}ms");
        }

        //延时
        private void trackBarDelay_EditValueChanged(object sender, EventArgs e)
        {
            spnedtDelay.Value = trackBarDelay.Value;
        }
        /// <summary>
        /// The delay comes from TriggerInfo.TriggerDelayInUs after UpdateCameraBase, in
        /// microseconds, and is mirrored onto the track bar before reaching the camera.
        /// </summary>
        private void spnedtDelay_EditValueChanged(object sender, EventArgs e)
        {
            var currentTickCount = Environment.TickCount;
            UpdateCameraBase();
            trackBarDelay.Value = CameraConfig.TriggerInfo.TriggerDelayInUs;
            Camera.SetTriggerDelay(CameraConfig.TriggerInfo.TriggerDelayInUs);
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} spnedtDelay_EditValueChanged Trigger To SetTriggerDelay Finished,{Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// Changing the monitor feed port only notifies listeners; the value is not written here.
        /// </summary>
        private void LookupMonitorFeedPort_EditValueChanged(object sender, EventArgs e)
        {
            OnCameraBaseInfoChangedHandler();
        }

        private void SpinDetectThreadCount_EditValueChanged(object sender, EventArgs e)
        {
            OnCameraBaseInfoChangedHandler();
        }

        /// <summary>
        /// 单位像素长度检测
        /// </summary>
        private void btnLengthPerPixelDetection_Click(object sender, EventArgs e)
        {
            // Grabs one image with trigger checking and notification enabled. Measurement needs a
            // successful grab and an 8- or 24-bit bitmap; otherwise result.Message is shown in an
            // error box and nothing changes.
            var result = CameraCaptureImageMgr.FetchSingleImage(new FetchSingleImageParam(CcdIndex, CameraConfig.Index, 
                isCheckTrigger: true, isNotify: true), Camera, CameraConfig);
            if (!result.Success || !result.Data.BitmapImage.Is8Or24Bitmap())
            {
                XtraMessageBox.Show(result.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The parent form leaves top-most mode and the button is disabled while the waiting
            // dialog runs. Both are restored after ShowWaiting returns.
            ParentForm.TopMost = false;
            btnLengthPerPixelDetection.Enabled = false;
            UiExtentions.ShowWaiting(() =>
            {
                var currentTick = Environment.TickCount;
                // 1000 ms is used when the timeout editor does not hold a parseable number.
                var timeoutInMs = spinDetectLegthTimeout.EditValue.ParseInt(1000);
                var pixelLengthRes = EVSArithmCallerUtility.GetPixelLenAsync(result.Data.BitmapImage,
                    timeoutInMs);
                if (pixelLengthRes.sucess)
                {
                    var pixelLength = pixelLengthRes.pixelLength;
                    // SetLengthPerPixel marshals itself onto the UI thread, so it can be called
                    // from inside the waiting callback.
                    SetLengthPerPixel(pixelLength);
                    LoggerHelper.Debug(
                    $"CCD{CcdIndex}-{CameraConfig.Index}  LengthPerPixelDetection Trigger Sucess,LengthPerPixel:{pixelLength}");
                    MessageCenter.Instance.Success($"检测完成，单位像素长度:{pixelLength}");
                }
                else
                {
                    LoggerHelper.Error(
                    $"CCD{CcdIndex}-{CameraConfig.Index}  LengthPerPixelDetection Trigger Error:{pixelLengthRes.message}");
                    MessageCenter.Instance.Error("检测出错:" + pixelLengthRes.message);
                }
                LoggerHelper.Debug(
                    $"CCD{CcdIndex}-{CameraConfig.Index}  LengthPerPixelDetection Trigger Finised, 耗时:{Environment.TickCount - currentTick} ms");
                return;
            }, this.ParentForm, "检测中，请稍后", -1);
            btnLengthPerPixelDetection.Enabled = true;
            ParentForm.TopMost = true;
        }
        //tab项选择
        private void xtraTabControlCamera_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // The preprocessor page acts like a button. Selecting it opens a popup over the page,
            // and on OK the popup's list replaces the stored preprocessors. The previous page is
            // then reselected, so this page never stays active.
            if (this.xtraTabControlCamera.SelectedTabPage == this.tbpgPreProcessors) //使用图像处理工具
            {
                var pos = tbpgPreProcessors.PointToScreen(Point.Empty);
                var size = tbpgPreProcessors.Size;
                var frmPopup = new FrmPopupPreprocessor(tbpgPreProcessors);
                frmPopup.Preprocessors = CameraConfig.Preprocessors.Processors;
                frmPopup.ShowPopup(pos, size.Width, size.Height);
                if (frmPopup.DialogResult == DialogResult.OK)
                {
                    CameraConfig.Preprocessors.Clear();
                    CameraConfig.Preprocessors.AddPreprocessors(frmPopup.Preprocessors);
                }
                // Reselecting raises this handler again with an ordinary page, which only stores
                // the same index.
                xtraTabControlCamera.SelectedTabPageIndex = _lastSelectedTabIndex;
            }
            else
            {
                // Only pages other than the preprocessor page are remembered as the return target.
                _lastSelectedTabIndex = xtraTabControlCamera.SelectedTabPageIndex;
            }
        }

        private void CameraZoomLensProperty_EditValueChanged(object sender, EventArgs e)
        {
            UpdateZoomLens();
        }

        /// <summary>
        /// Homes the lens, then shows the position it reports. The track bar handler copies that
        /// position into the spin editor.
        /// </summary>
        private void btnZoomLensGoHome_Click(object sender, EventArgs e)
        {
            _zoomLens.GoHome(false);
            trkbZoomLensPosition.EditValue = _zoomLens.GetPosition();
        }
        /// <summary>
        /// Does nothing before initialization. Otherwise it gathers base, trigger, light and zoom
        /// lens settings into CameraConfig. An unparseable length-per-pixel text keeps the old
        /// value.
        /// </summary>
        public void UpdateCameraConfig()
        {
            if (!_initialized)
            {
                return;
            }
            var currentTickCount = Environment.TickCount;
            UpdateCameraBase();
            UpdateCameraTrigger();
            UpdateCameraLight();
            UpdateZoomLens();
            CameraConfig.LengthPerPixel = txtLengthPerPixel.Text.ParseFloat(CameraConfig.LengthPerPixel);
            // The camera receives a serialized clone whose Id gets a "-Clone" suffix, not
            // CameraConfig itself. Edits made after this call reach the camera only when it runs
            // again.
            var cloneConfig = CameraConfig.SerializingClone();
            cloneConfig.Id = cloneConfig.Id + "-Clone";
            Camera.Config = cloneConfig;
            LoggerHelper.Debug(
                $"CCD{CcdIndex}-{CameraConfig.Index} UpdateCameraConfig Trigger Finished,{Environment.TickCount - currentTickCount}ms");
        }
        /// <summary>
        /// Copies the trigger editors into TriggerInfo. An unparseable fetch timeout becomes 300
        /// ms. Only trigger mode and source are sent to the camera; the channels and ignore count
        /// are just stored.
        /// </summary>
        private void UpdateCameraTrigger()
        {
            if (!_initialized)
            {
                return;
            }
            CameraConfig.TriggerInfo.IsTriggerMode =
                SystemExtension.ParseBool(radioTriggerMode.EditValue, false);
            CameraConfig.TriggerInfo.TriggerSource = cmbTriggerSource.EditValue.ToString();
            CameraConfig.TriggerInfo.InputChannel = lookUpInputChannel.EditValue.ParseInt();
            CameraConfig.TriggerInfo.OutputChannelAfterFetchingImage = lookUpOutputChannel.EditValue.ParseInt();
            CameraConfig.TriggerInfo.FetchTimeoutInMs = txtFetchTimeoutInMs.EditValue.ParseInt(300);
            CameraConfig.TriggerInfo.OutputChannelBeforeFetchingImage = lookUpOutputChannelBeforeFetchingImage.EditValue.ParseInt();
            CameraConfig.TriggerInfo.OutputChannelAfterCameraReady = lookUpOutputChannelAfterCameraReady.EditValue.ParseInt();
            CameraConfig.TriggerInfo.IgnoreSingalCount = spnedtSingalNeglectCount.EditValue.ParseInt();
            Camera.SetTriggerMode(CameraConfig.TriggerInfo.IsTriggerMode);
            Camera.SetTriggerSource(CameraConfig.TriggerInfo.TriggerSource);
        }
        private void UpdateCameraLight()
        {
            if (!_initialized)
            {
                return;
            }
            CameraConfig.LightSettings = _lightingControl.GetConfigData();
        }
        /// <summary>
        /// Writes the zoom lens editors into the stored setting; Id is kept equal to the COM port.
        /// COMPort becomes null when no port is selected.
        /// </summary>
        private void UpdateZoomLens()
        {
            if (!_initialized)
            {
                return;
            }
            CameraConfig.ZoomLensSetting.Model = new PeripheralModel(cmbZoomLensControllerBrand.Text);
            CameraConfig.ZoomLensSetting.COMPort = cmbZoomLensControllerPort.EditValue?.ToString();
            CameraConfig.ZoomLensSetting.Id = CameraConfig.ZoomLensSetting.COMPort;
            CameraConfig.ZoomLensSetting.Position = spnZoomLensPosition.EditValue.ParseInt();
            CameraConfig.ZoomLensSetting.TimeoutInMs = spinZoomLensTimeoutMs.EditValue.ParseInt();

        }
        /// <summary>
        /// When called off the UI thread and the handle exists, it re-invokes itself through Invoke
        /// and returns. The G6 format keeps six significant digits, so 0.0123456789 shows as
        /// "0.0123457".
        /// </summary>
        public void SetLengthPerPixel(double length)
        {
            if (this.txtLengthPerPixel.IsHandleCreated && this.txtLengthPerPixel.InvokeRequired)
            {
                this.txtLengthPerPixel.Invoke(new Action<double>(SetLengthPerPixel), new object[] { length });
                return;
            }
            this.txtLengthPerPixel.Enabled = true;
            this.txtLengthPerPixel.Text = string.Format("{0:G6}", length);
        }
        /// <summary>
        /// Returns the index of the preset whose microsecond value equals exposure, or the last
        /// index when none match. With presets "1/100" and "1/1000", exposure 1000 gives 1 and
        /// exposure 777 gives 1. With an empty list the result is -1.
        /// </summary>
        private int GetExposureIndex(int exposure)
        {
            var index = cmbExposure.Properties.Items.Count - 1;
            for (var i = 0; i < cmbExposure.Properties.Items.Count; i++)
            {
                var parts = cmbExposure.Properties.Items[i].ToString().Split('/');
                if (parts.Length == 2 && Convert.ToInt32(parts[0]) * 1000000 / Convert.ToInt32(parts[1]) == exposure)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        private void txtFetchTimeoutInMs_EditValueChanged(object sender, EventArgs e)
        {
            UpdateCameraTrigger();
        }

        /// <summary>
        /// Trigger edits update the config and camera, then notify listeners of a base-info change.
        /// </summary>
        private void CameraTriggerProperty_EditValueChanged(object sender, EventArgs e)
        {
            UpdateCameraTrigger();
            OnCameraBaseInfoChangedHandler();
        }

        private void OnCcdSettingChangedHandler(CcdSettingChangedEventNotificationData e)
        {
            // Only the Update mode rebinds IO, zoom lens and lighting; other modes are ignored.
            if (!_initialized || e.ChangeMode != CcdSettingMode.Update)
            {
                return;
            }
            var currentTick = Environment.TickCount;
            BindIOSetting();
            BindZoomLens();
            SetCameraLight();
            LoggerHelper.Debug($"CCD{CcdIndex}-{CameraConfig.Index} OnCcdSettingChangedHandler Trigger Finished,{Environment.TickCount - currentTick}ms");
        }
        /// <summary>
        /// Raises CameraBaseInfoChangedHandler only after initialization and only when
        /// IsFirstConfig is true. Handlers fired while the editors are being filled therefore stay
        /// silent.
        /// </summary>
        protected virtual void OnCameraBaseInfoChangedHandler()
        {
            if (!_initialized || !IsFirstConfig)
            {
                return;
            }
            CameraBaseInfoChangedHandler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Clearing the port raises the port handler, which releases the current lens and disables
        /// its controls until a port is chosen again.
        /// </summary>
        private void cmbZoomLensControllerBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbZoomLensControllerPort.SelectedIndex = -1;
        }

        /// <summary>
        /// Releases any existing lens and disables its controls, which zeroes the positions. A new
        /// peripheral is created only when both brand and port text are non-empty.
        /// </summary>
        private void cmbZoomLensControllerPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            _zoomLens?.Uninit();
            SetZoomLensOperationEnabled(false);
            var brand  = cmbZoomLensControllerBrand.Text;
            var port  = cmbZoomLensControllerPort.Text;
            if (!string.IsNullOrEmpty(brand) && !string.IsNullOrEmpty(port))
            {
                _zoomLens = PluginManager.Instance.GetFactory<IZoomLensControllerFactory>().GetController(brand)?.GetPeripheral(port);

                if(_zoomLens != null)
                {
                    // The lens is configured from a clone of the stored setting with the selected
                    // brand and port. CameraConfig.ZoomLensSetting stays unchanged until
                    // UpdateZoomLens runs.
                    var setting = CameraConfig.ZoomLensSetting.SerializingClone();
                    setting.Model = new PeripheralModel(brand);
                    setting.COMPort = cmbZoomLensControllerPort.Text;
                    setting.Id = cmbZoomLensControllerPort.Text;
                    _zoomLens.Config(setting);
                    // The track bar range and labels are set only when Init succeeds; otherwise
                    // the controls remain disabled.
                    if (_zoomLens.Init())
                    {
                        trkbZoomLensPosition.Properties.Minimum = _zoomLens.MinLength;
                        trkbZoomLensPosition.Properties.Maximum = _zoomLens.MaxLength;
                        // SmallChange is one hundredth of the maximum by integer division, for
                        // example 5000 gives 50. Labels mark 0 and the maximum, plus the minimum
                        // when it is negative.
                        trkbZoomLensPosition.Properties.SmallChange = trkbZoomLensPosition.Properties.Maximum/100;
                        trkbZoomLensPosition.Properties.Labels.Clear();
                        trkbZoomLensPosition.Properties.Labels.Add(new TrackBarLabel("0", 0));
                        trkbZoomLensPosition.Properties.Labels.Add(new TrackBarLabel(trkbZoomLensPosition.Properties.Maximum.ToString(), trkbZoomLensPosition.Properties.Maximum));
                        if (trkbZoomLensPosition.Properties.Minimum< 0)
                        {
                            trkbZoomLensPosition.Properties.Labels.Add(new TrackBarLabel(trkbZoomLensPosition.Properties.Minimum.ToString(), trkbZoomLensPosition.Properties.Minimum));
                        }
                        spnZoomLensPosition.EditValue = _zoomLens.GetPosition();
                        SetZoomLensOperationEnabled(true);
                    }
                }
            }
        }
        /// <summary>
        /// Disabling also resets both position editors to 0, so no stale position remains shown for
        /// a lens that is no longer available.
        /// </summary>
        void SetZoomLensOperationEnabled(bool enabled)
        {
            btnZoomLensGoHome.Enabled = enabled;
            trkbZoomLensPosition.Enabled = enabled;
            spnZoomLensPosition.Enabled = enabled;
            if(!enabled){
                trkbZoomLensPosition.EditValue = 0;
                spnZoomLensPosition.EditValue = 0;
            }
        }

        private void trkbZoomLensPosition_EditValueChanged(object sender, EventArgs e)
        {
            spnZoomLensPosition.EditValue = trkbZoomLensPosition.EditValue;
        }
    }
}
