using System;
using System.Drawing;
using System.Linq;
using SysaLix.AfterDieCuttingInspectionSystem.Notification;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Notification;
using SysaLix.Geometry;
using SysaLix.Log;
using SysaLix.PluginCore.Plugin;
using static AnalyseArea.Environment;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 设备管理：当前项目的IO控制器、相机，以及检测统计
    /// </summary>
    public class DeviceManager
    {
        public static DeviceManager Instance { get; } = new DeviceManager();

        private IIOController _ioController;
        private IOControlSetting _ioControlSetting;

        private DeviceManager()
        {
        }

        /// <summary>
        /// 正在检测(或最后检测)的物料
        /// </summary>
        public DetectionObject DetectingObject { get; set; }

        /// <summary>
        /// 检测统计(总数、NG数、良率)
        /// </summary>
        public Statistics Yield { get; } = new Statistics();

        /// <summary>
        /// IO控制器各输入口的状态，下标为输入口号，true为有信号(电平与空闲电平相反)。
        /// 没有IO控制器时为空数组。
        /// </summary>
        public bool[] IOInputArray
        {
            get
            {
                var controller = _ioController;
                if (controller == null)
                {
                    return new bool[0];
                }

                var idle = controller.DefaultVoltIsHighVolt ? 1 : 0;
                var count = _ioControlSetting.IOGroups.Where(x => x.Type == 0).Sum(x => x.Channels);
                var inputs = new bool[count];
                for (int i = 0; i < count; i++)
                {
                    inputs[i] = controller.ReadInput(i) != idle;
                }
                return inputs;
            }
        }

        /// <summary>
        /// 初始化设备：当前项目的IO控制器，和(connectCameras为true时)各图像处理流程的相机。
        /// 须在ProjectManager.Load之后调用。
        /// </summary>
        /// <param name="connectCameras">是否连接并启动相机</param>
        public void Init(bool connectCameras)
        {
            InitIOController();
            if (connectCameras)
            {
                InitCameras();
            }

            // The motion card is not supported yet, so it is reported as not connected.
            SendMessage("运动控制卡未连接");
            EventNotificationCenter.Publish(new MotionCardConnectionStateChanged { IsConnected = false });
        }

        /// <summary>
        /// 工件区域(旋转矩形)的4个顶点：左上、右上、右下、左下(在区域自身的坐标轴下)
        /// </summary>
        /// <param name="area">工件区域，angle为角度(度)，宽度沿该方向</param>
        /// <param name="locVertexes">同样的4个顶点(双精度)</param>
        /// <returns>4个顶点</returns>
        public PointF[] GetVertexes(AreaInfo area, out Vector2D[] locVertexes)
        {
            var radian = area.angle * Math.PI / 180.0;
            var cos = Math.Cos(radian);
            var sin = Math.Sin(radian);
            var halfWidth = area.width / 2.0;
            var halfHeight = area.height / 2.0;
            var corners = new[]
            {
                new Vector2D(-halfWidth, -halfHeight),
                new Vector2D(halfWidth, -halfHeight),
                new Vector2D(halfWidth, halfHeight),
                new Vector2D(-halfWidth, halfHeight),
            };

            locVertexes = new Vector2D[corners.Length];
            var vertexes = new PointF[corners.Length];
            for (int i = 0; i < corners.Length; i++)
            {
                var x = area.center.X + corners[i].X * cos - corners[i].Y * sin;
                var y = area.center.Y + corners[i].X * sin + corners[i].Y * cos;
                locVertexes[i] = new Vector2D(x, y);
                vertexes[i] = new PointF((float)x, (float)y);
            }
            return vertexes;
        }

        /// <summary>
        /// 设备复位
        /// </summary>
        public void ResetDevice()
        {
            SendMessage("运动控制卡未连接，未执行设备复位");
        }

        /// <summary>
        /// 各轴回原点
        /// </summary>
        public void AxesGoHome()
        {
            SendMessage("运动控制卡未连接，未执行回原点");
        }

        /// <summary>
        /// 把输出口置为有信号(on为true)或空闲电平(on为false)
        /// </summary>
        public void TriggerIoPortOn(int port, bool on)
        {
            var controller = _ioController;
            if (controller == null)
            {
                LoggerHelper.Warn($"没有IO控制器，输出口{port}未设置");
                return;
            }

            var idle = controller.DefaultVoltIsHighVolt ? 1 : 0;
            if (controller.Write(port, on ? 1 - idle : idle) != 0)
            {
                LoggerHelper.Error($"设置输出口{port}失败:{controller.LastError}");
            }
        }

        /// <summary>
        /// 触发光源：向IO设置中每个"光源控制"口发一个脉冲
        /// </summary>
        public void TriggerLight()
        {
            var controller = _ioController;
            if (controller == null)
            {
                return;
            }

            var ports = _ioControlSetting.Ports.Where(x => x.EventType == IOPortEventType.Lighting)
                .Select(x => new { x.Port, x.Duration })
                .Concat(_ioControlSetting.GroupPorts.Where(x => x.EventType == IOPortEventType.Lighting)
                    .Select(x => new { x.Port, x.Duration }));
            foreach (var port in ports)
            {
                controller.Signal(port.Port, port.Duration, controller.DefaultVoltIsHighVolt);
            }
        }

        private void InitIOController()
        {
            _ioController = null;
            var setting = ProjectManager.CurrentProject?.LoadSetting<IOControlSetting>(ProjectSettingType.IOControl, false);
            var modelId = setting?.Model?.Id;
            if (string.IsNullOrWhiteSpace(modelId))
            {
                SendMessage("项目未配置IO控制器");
                return;
            }

            var controller = PluginManager.Instance.GetFactory<IIOControllerFactory>()?.GetController(modelId);
            if (controller == null)
            {
                SendMessage($"IO控制器({modelId})不存在");
                return;
            }

            controller.Setting = setting;
            if (!controller.Init())
            {
                SendMessage($"IO控制器({modelId})初始化失败:{controller.LastError}");
                return;
            }

            _ioControlSetting = setting;
            _ioController = controller;
            LoggerHelper.Info($"IO控制器({modelId})初始化完成");
        }

        private void InitCameras()
        {
            var flows = ProjectManager.CurrentProject?.ImageProcessFlows;
            if (flows == null)
            {
                return;
            }

            foreach (var flow in flows)
            {
                var camera = flow.Camera;
                if (camera == null)
                {
                    SendMessage($"CCD{flow.Index + 1}没有相机({flow.CameraModelId}/{flow.CameraId})");
                    continue;
                }

                // Init connects and then starts the camera.
                var result = camera.Init();
                if (!result.Success)
                {
                    SendMessage($"CCD{flow.Index + 1}相机({camera.Id})启动失败:{result.Message}");
                }
            }
        }

        /// <summary>
        /// 记录日志并发送消息通知(主界面显示在消息列表中)
        /// </summary>
        private static void SendMessage(string message)
        {
            LoggerHelper.Warn(message);
            EventNotificationCenter.Publish(new MessageEvent { Message = message });
        }
    }
}
