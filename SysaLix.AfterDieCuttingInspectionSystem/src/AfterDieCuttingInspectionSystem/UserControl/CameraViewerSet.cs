/*
 * Builds a grid of camera viewers, one for each image process flow that exists, and drives them
 * all from one shared panel for exposure, gain and capture. On load, skipped at design time, it
 * places each viewer in the two-column table by its index and stores it in CameraViewers under
 * that index. The capture button fires the light once and then grabs from all viewers in parallel,
 * with each viewer's own light trigger unhooked for that time. Changing exposure or gain sends the
 * new value to every viewer's camera.
 */
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.EasyVisionSystem.UserControls;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SysaLix.AfterDieCuttingInspectionSystem.UserControl
{
    public partial class CameraViewerSet : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// The number of flow indices probed. An index whose flow is null gets no viewer, which
        /// leaves an empty cell in the grid and a missing key in the dictionary.
        /// </summary>
        public int Cameras { get; set; } = 5;

        /// <summary>
        /// Keyed by camera index, so the keys need not be contiguous.
        /// </summary>
        public Dictionary<int, CameraViewer> CameraViewers { get; } = new Dictionary<int, CameraViewer>();

        public int Exposure
        {
            get => Convert.ToInt32(seExposure.Value);
            set => seExposure.Value = value;
        }

        public float Gain
        {
            // Reads back as a whole number because Convert.ToInt32 rounds the decimal; for
            // example, 2.5 gives 2.
            get => Convert.ToInt32(seGain.Value);
            set => seGain.Value = (decimal)value;
        }

        public CameraViewerSet()
        {
            InitializeComponent();
        }

        private void CameraViewerSet_Load(object sender, EventArgs e)
        {
            // Returns early inside the designer, so the project and the devices are never accessed
            // there.
            if (this.GetService(typeof(System.ComponentModel.Design.IDesignerHost)) is System.ComponentModel.Design.IDesignerHost
                || System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                return;

            InitializeMyComponent();
        }

        private void InitializeMyComponent()
        {
            // Only a zero exposure causes both exposure and gain to be loaded from the first
            // camera config of flow 0; a nonzero value such as the designer's 300 is kept.
            // CameraViewers is still empty at this point, so any change handler raised by these
            // setters touches no camera.
            if (Exposure == 0)
            {
                var config = ProjectManager.CurrentProject.GetImageProcessFlow(0);
                Exposure = config.CameraConfigs[0].CameraParamInfo.ExposureInUs;
                Gain = config.CameraConfigs[0].CameraParamInfo.Gain;
            }

            tableLayoutPanel.SuspendLayout();
            for (int i = 0; i < Cameras; i++)
            {
                var cameraConfig = ProjectManager.CurrentProject.GetImageProcessFlow(i);

                if (cameraConfig != null)
                {
                    CameraViewer cameraViewer = new CameraViewer
                    {
                        Caption = $"相机{i + 1}",
                        CCDIndex = i,
                        ExposureVisible = false,
                        Name = $"cameraViewer{i}",
                        Dock = System.Windows.Forms.DockStyle.Fill,
                    };

                    // Each viewer is bound only to the first camera config of its flow.
                    cameraViewer.SetCameraInfo(cameraConfig.Camera, cameraConfig.CameraConfigs[0]);
                    cameraViewer.BeforeFetchingImageHandler += CameraViewer_BeforeFetchingImageHandler;

                    // With two columns, index 3 goes to row 1, column 1 and index 4 to row 2,
                    // column 0.
                    int row = i / tableLayoutPanel.ColumnCount;
                    int col = i % tableLayoutPanel.ColumnCount;

                    tableLayoutPanel.Controls.Add(cameraViewer, col, row);
                    CameraViewers[i] = cameraViewer;
                }
            }
            tableLayoutPanel.ResumeLayout(false);
            tableLayoutPanel.PerformLayout();
        }

        private void CameraViewer_BeforeFetchingImageHandler(object sender, FetchImageEventArgs e)
        {
            // Hooked into every viewer, so a single-viewer capture fires the light before it
            // grabs.
            DeviceManager.Instance.TriggerLight();
        }

        private void btnFetchImage_Click(object sender, EventArgs e)
        {
            foreach (var cameraViewer in CameraViewers.Values)
            {
                // Unhooked so that the parallel FetchImage calls do not each fire the light; the
                // one trigger below serves all of them and must come before the grabs.
                cameraViewer.BeforeFetchingImageHandler -= CameraViewer_BeforeFetchingImageHandler;
            }

            DeviceManager.Instance.TriggerLight();

            List<Task> tasks = new List<Task>();
            foreach (var cameraViewer in CameraViewers.Values)
            {
                tasks.Add(Task.Run(() =>
                {
                    cameraViewer.FetchImage();
                }));
            }
            // Blocks the calling UI thread until every grab ends, and rethrows any task failure as
            // an AggregateException.
            Task.WaitAll(tasks.ToArray());

            foreach (var cameraViewer in CameraViewers.Values)
            {
                // Restores each viewer's hook so that individual captures fire the light again.
                cameraViewer.BeforeFetchingImageHandler += CameraViewer_BeforeFetchingImageHandler;
            }
        }

        private void seExposure_EditValueChanged(object sender, EventArgs e)
        {
            foreach (var cameraViewer in CameraViewers.Values)
            {
                // The same value goes to every camera, taken from the spin edit rather than from
                // event data.
                cameraViewer.Camera.SetExposure(Convert.ToInt32(seExposure.Value));
            }
        }

        private void seGain_EditValueChanged(object sender, EventArgs e)
        {
            foreach (var cameraViewer in CameraViewers.Values)
            {
                cameraViewer.Camera.SetGain(Convert.ToInt32(seGain.Value));
            }
        }
    }
}
