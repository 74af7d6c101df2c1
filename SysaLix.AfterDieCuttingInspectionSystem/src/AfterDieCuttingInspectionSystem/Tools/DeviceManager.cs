/*
 * Single shared instance that owns the current project's IO controller, cameras and motion card,
 * plus detection statistics. Reinitialization replaces the controller and axes but keeps the one
 * background monitor task. That task turns polled card state into notifications for the main
 * window. Failures are never thrown to callers; SendMessage logs them and publishes them as
 * MessageEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SysaLix.AfterDieCuttingInspectionSystem.Notification;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Project;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Notification;
using SysaLix.Geometry;
using SysaLix.Log;
using SysaLix.MotionControl;
using SysaLix.PluginCore.Plugin;
using static AnalyseArea.Environment;

namespace SysaLix.AfterDieCuttingInspectionSystem.Tools
{
    /// <summary>
    /// 设备管理：运动控制卡(轴、输入输出口)、当前项目的IO控制器、相机，以及检测统计
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// Created at type initialization; the private constructor prevents any other instance.
        /// </summary>
        public static DeviceManager Instance { get; } = new DeviceManager();

        /// <summary>
        /// Set only after a successful controller Init, together with _ioControlSetting, so
        /// TriggerLight never uses a controller whose setup failed.
        /// </summary>
        private IIOController _ioController;
        private IOControlSetting _ioControlSetting;

        /// <summary>
        /// 监控的运动控制卡输入口个数(IN0-IN15)
        /// </summary>
        private const int InputCount = 16;

        /// <summary>
        /// Axes currently configured and monitored; InitMotionCard replaces the list on every call.
        /// </summary>
        private List<Axis> _axes = new List<Axis>();
        private Task _monitorTask;
        /// <summary>
        /// Last connection state actually delivered to subscribers. It starts as null, so the first
        /// poll always tries to publish.
        /// </summary>
        private bool? _publishedConnectionState;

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
        /// 运动控制卡各输入口的状态，下标为输入口号，true为有信号。
        /// 运动控制卡未连接或读取失败时为false。
        /// </summary>
        public bool[] IOInputArray
        {
            get
            {
                // A new array is returned on every read, so callers can keep it. All entries are
                // false while the card is disconnected.
                var inputs = new bool[InputCount];
                if (!ZMotionInterface.Instance.IsConnected)
                {
                    return inputs;
                }

                for (int i = 0; i < InputCount; i++)
                {
                    // A failed read counts as off, so that index reads false instead of raising an
                    // error.
                    inputs[i] = ZMotionInterface.Instance.GetIOIn(i, out var state) && state == IoState.On;
                }
                return inputs;
            }
        }

        /// <summary>
        /// 初始化设备：当前项目的IO控制器，(connectCameras为true时)各图像处理流程的相机，
        /// 运动控制卡及其各轴，并启动输入口和连接状态的监控。
        /// 须在ProjectManager.Load和SettingManager.LoadDeviceSetting之后调用。
        /// </summary>
        /// <param name="connectCameras">是否连接并启动相机</param>
        public void Init(bool connectCameras)
        {
            // StartMonitoring does nothing after its first call, so calling Init again, as
            // ReloadProject does, only rebuilds the devices.
            InitIOController();
            if (connectCameras)
            {
                InitCameras();
            }
            InitMotionCard();
            StartMonitoring();
        }

        /// <summary>
        /// 工件区域(旋转矩形)的4个顶点：左上、右上、右下、左下(在区域自身的坐标轴下)
        /// </summary>
        /// <param name="area">工件区域，angle为角度(度)，宽度沿该方向</param>
        /// <param name="locVertexes">同样的4个顶点(双精度)</param>
        /// <returns>4个顶点</returns>
        public PointF[] GetVertexes(AreaInfo area, out Vector2D[] locVertexes)
        {
            // Converts degrees to radians. An angle of 90 turns the width direction onto the y
            // axis.
            var radian = area.angle * Math.PI / 180.0;
            var cos = Math.Cos(radian);
            var sin = Math.Sin(radian);
            var halfWidth = area.width / 2.0;
            var halfHeight = area.height / 2.0;
            // Corners are relative to the area centre, listed clockwise on screen starting from
            // the corner with negative x and y.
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
                // Rotates each corner by the angle and then shifts it by the centre. For example,
                // centre (100,50), width 20, height 10 and angle 0 give (90,45), (110,45),
                // (110,55) and (90,55); with angle 90 the first corner becomes about (105,40).
                var x = area.center.X + corners[i].X * cos - corners[i].Y * sin;
                var y = area.center.Y + corners[i].X * sin + corners[i].Y * cos;
                locVertexes[i] = new Vector2D(x, y);
                // PointF is used for drawing; the double-precision points go out through
                // locVertexes.
                vertexes[i] = new PointF((float)x, (float)y);
            }
            return vertexes;
        }

        /// <summary>
        /// 设备复位：进入复位状态，停止各轴运动并清除轴错误
        /// </summary>
        public void ResetDevice()
        {
            // Resetting is published before the connection check, so listeners see that state even
            // when the reset is skipped.
            EventNotificationCenter.Publish(new DeviceStateChanged { State = DeviceState.Resetting });
            if (!ZMotionInterface.Instance.IsConnected)
            {
                SendMessage("运动控制卡未连接，未执行设备复位");
                return;
            }

            foreach (var axis in _axes)
            {
                // Each axis is first stopped with an emergency cancel, and then its axis error is
                // cleared.
                ZMotionInterface.Instance.Cancel(axis.Index, MotionCancelMode.Emergency);
                ZMotionInterface.Instance.Datum(axis.Index, DatumMode.ClearAxisError);
            }
        }

        /// <summary>
        /// 各轴依次回原点，每个轴回到原点(停止运动)后再回下一个轴，全部完成后进入待机状态
        /// </summary>
        public void AxesGoHome()
        {
            if (!ZMotionInterface.Instance.IsConnected)
            {
                SendMessage("运动控制卡未连接，未执行回原点");
                return;
            }

            // Axes home one at a time in list order. An axis whose Datum call fails is reported
            // and skipped, and the remaining axes still home.
            foreach (var axis in _axes)
            {
                if (!ZMotionInterface.Instance.Datum(axis.Index, axis.DatumMode))
                {
                    SendMessage($"{axis}回原点失败，错误码:{ZMotionInterface.Instance.LastErrorCode}");
                    continue;
                }

                // A failed read ends the wait, so a lost card does not hold the caller forever.
                while (ZMotionInterface.Instance.GetAxisIsIdle(axis.Index, out var isIdle) && !isIdle)
                {
                    // Polls every 50 ms and blocks the calling thread until the axis is idle.
                    Thread.Sleep(50);
                }
            }

            LoggerHelper.Info("各轴回原点完成");
            // Idle is published once the loop ends, even when some axes failed to start homing.
            EventNotificationCenter.Publish(new DeviceStateChanged { State = DeviceState.Idle });
        }

        /// <summary>
        /// 把运动控制卡的输出口置为有信号(on为true)或无信号(on为false)
        /// </summary>
        public void TriggerIoPortOn(int port, bool on)
        {
            if (!ZMotionInterface.Instance.IsConnected)
            {
                LoggerHelper.Warn($"运动控制卡未连接，输出口{port}未设置");
                return;
            }

            // A failed write is only logged, with the card's last error code.
            if (!ZMotionInterface.Instance.SetIoOut(port, on ? IoState.On : IoState.Off))
            {
                LoggerHelper.Error($"设置输出口{port}失败，错误码:{ZMotionInterface.Instance.LastErrorCode}");
            }
        }

        /// <summary>
        /// 触发光源：向IO设置中每个"光源控制"口发一个脉冲
        /// </summary>
        public void TriggerLight()
        {
            // The field is read once into a local, so a reinitialization that clears it during
            // this call does not change the controller used.
            var controller = _ioController;
            if (controller == null)
            {
                return;
            }

            // Collects Lighting entries from both single ports and group ports as Port and
            // Duration pairs. Each pair gets one Signal call using the controller's default
            // voltage level.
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
            // Cleared first, so a failed setup leaves no controller from the previous project in
            // use.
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

        /// <summary>
        /// 连接设备设置中的运动控制卡，把设置中的各轴参数写入控制卡并启动各轴的监控
        /// </summary>
        private void InitMotionCard()
        {
            // Detaches the handler and stops monitoring on the old axes before the list is
            // replaced, so a reconnect leaves no duplicate subscription or monitor on an axis.
            foreach (var axis in _axes)
            {
                axis.AxisStatusChangedHandler -= OnAxisStatusChanged;
                axis.StopMonitoring();
            }
            _axes = new List<Axis>();

            var ip = SettingManager.DeviceSetting.MotionCardIp;
            // When the connection fails, _axes stays empty, so no axis is monitored and AxesGoHome
            // has nothing to home.
            if (!ZMotionInterface.Instance.Connect(ip))
            {
                SendMessage($"运动控制卡({ip})连接失败");
                return;
            }

            foreach (var axis in SettingManager.DeviceSetting.Axes)
            {
                // The Axis objects from DeviceSetting are used directly, so the same instances are
                // configured, monitored and homed.
                ZMotionInterface.Instance.SetAxisInfo(axis);
                axis.AxisStatusChangedHandler += OnAxisStatusChanged;
                axis.StartMonitoring();
                _axes.Add(axis);
            }
            LoggerHelper.Info($"运动控制卡({ip})已连接，{_axes.Count}个轴");
        }

        private void OnAxisStatusChanged(object sender, AxisStatusChangedEvent e)
        {
            // Only error statuses are reported; a status change without errors sends nothing.
            var statuses = Axis.GetAxisErrorStatuses(e.NewStatus);
            if (statuses.Length > 0)
            {
                SendMessage($"{e.Axis}:{string.Join(",", statuses)}");
            }
        }

        /// <summary>
        /// 启动监控线程(只启动一次)：约每50ms读一次运动控制卡的连接状态和输入口，有变化时发送通知
        /// </summary>
        private void StartMonitoring()
        {
            // A second call returns here, so there is only ever one monitor loop.
            if (_monitorTask != null)
            {
                return;
            }

            _monitorTask = Task.Factory.StartNew(() =>
            {
                var lastInputs = new bool[InputCount];
                while (true)
                {
                    try
                    {
                        var connected = ZMotionInterface.Instance.IsConnected;
                        // A notification nobody has subscribed to yet is dropped, so each state
                        // counts as published only once the main window listens for it.
                        if (connected != _publishedConnectionState
                            && PublishToSubscribers(new MotionCardConnectionStateChanged { IsConnected = connected }))
                        {
                            _publishedConnectionState = connected;
                        }

                        var inputs = IOInputArray;
                        // lastInputs advances only after a delivered change. An undelivered change
                        // is therefore retried on later polls, and the rising edge below is
                        // measured against the last delivered inputs.
                        if (!inputs.SequenceEqual(lastInputs)
                            && PublishToSubscribers(new InputStateChanged { NewValue = inputs }))
                        {
                            var materialPort = SettingManager.DeviceSetting.InputPort4MaterialReady;
                            // Rising edge only: MaterialReady is published when the port goes from
                            // false to true, not on every poll while it stays true.
                            if (inputs[materialPort] && !lastInputs[materialPort])
                            {
                                EventNotificationCenter.Publish(new DeviceStateChanged { State = DeviceState.MaterialReady });
                            }
                            lastInputs = inputs;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and polling continues; the loop never exits.
                        LoggerHelper.Error("设备监控出错", ex);
                    }
                    Thread.Sleep(50);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// 有订阅者时发送通知，返回是否已发送
        /// </summary>
        private static bool PublishToSubscribers(INotificationData data)
        {
            // HandlerWrappers is keyed by notification type, so a missing key means no handler is
            // registered for this kind of data.
            if (!EventNotificationCenter.HandlerWrappers.ContainsKey(data.GetType()))
            {
                return false;
            }

            EventNotificationCenter.Publish(data);
            return true;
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
                    // Flow indexes start at 0, but messages number cameras from CCD1.
                    SendMessage($"CCD{flow.Index + 1}没有相机({flow.CameraModelId}/{flow.CameraId})");
                    continue;
                }

                // Init connects and then starts the camera.
                var result = camera.Init();
                // A camera that fails only produces a message; the remaining flows are still
                // initialized.
                if (!result.Success)
                {
                    SendMessage($"CCD{flow.Index + 1}相机({camera.Id})启动失败:{result.Message}");
                }
            }
        }

        /// <summary>
        /// 记录日志并发送消息通知(主界面显示在消息列表中)
        /// </summary>
        internal static void SendMessage(string message)
        {
            // Every device failure is written to the log, whether or not any window is listening
            // for MessageEvent.
            LoggerHelper.Warn(message);
            EventNotificationCenter.Publish(new MessageEvent { Message = message });
        }
    }
}
