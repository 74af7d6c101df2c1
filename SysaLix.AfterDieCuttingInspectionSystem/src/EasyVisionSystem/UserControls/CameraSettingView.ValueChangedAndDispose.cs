/*
 * Reacts to edits in the camera settings view. Zoom lens position edits move the lens, while image
 * size and ID edits rebuild the camera base settings through one shared update.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.ZoomLens;
using System;

namespace SysaLix.EasyVisionSystem.UserControls
{
    /// <summary>
    /// 相机视图组件
    /// </summary>
    public partial class CameraSettingView : XtraUserControl
    {
        /// <summary>
        /// Does nothing when no zoom lens is attached; otherwise it moves the lens, syncs the track
        /// bar, then runs the zoom lens property handler.
        /// </summary>
        private void spnZoomLensPosition_EditValueChanged(object sender, EventArgs e)
        {
            // 变焦镜头值发生改变时
            if (_zoomLens != null)
            {
                _zoomLens.GoTo(spnZoomLensPosition.EditValue.ParseInt(), false);

                // Keeps the track bar showing the same position as the spin edit.
                trkbZoomLensPosition.EditValue = spnZoomLensPosition.EditValue;

                // 执行 变焦镜头 PropertyControl EditValueChanged 事件
                this.CameraZoomLensProperty_EditValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Width and ID edits both go through UpdateCameraBase.
        /// </summary>
        private void txtImageWidth_EditValueChanged(object sender, EventArgs e)
        {
            // 图像宽度或高度发生改变
            UpdateCameraBase();
        }

        private void txtId_EditValueChanged(object sender, EventArgs e)
        {
            // 相机 ID 发生改变
            UpdateCameraBase();
        }

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal and only if they were
            // created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
