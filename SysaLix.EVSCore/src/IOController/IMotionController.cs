using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSCore.Peripheral;
using System.ComponentModel;

namespace SysaLix.EVSCore.IOController
{
    /// <summary>
    /// 运动控制器接口
    /// </summary>
    public interface IMotionController : IIOController, IPeripheralController
    {
        /// <summary>
        /// 连续绝对运动
        /// </summary>
        void ContinuousMove(IOAxisMoveSetting param, ushort axis, bool checkDone = false);

        /// <summary>
        /// 定长运动
        /// </summary>
        void DistanceMove(IOAxisMoveSetting param, ushort axis, int distance, ushort mode = 0, bool checkDone = true);

        /// <summary>
        /// 返回电机运动状态
        /// </summary>
        int CheckAxisState(ushort axis);

        /// <summary>
        /// 初始化分选模块
        /// </summary>
        /// <param name="param">挑拣参数</param>
        /// <param name="axisNo">轴编号</param>
        /// <param name="dir">挑拣吹气方向 0--正方向，1--负方向 bool类型</param>
        /// <param name="autoClose">自适应出料分选模式</param>
        /// <returns></returns>
        bool SortingInit(IOMotionSortingSetting param, int axisNo, int dir, bool autoClose = true);

        /// <summary>
        /// 启动分选功能
        /// </summary>
        /// <returns></returns>
        bool SortingStart();

        /// <summary>
        /// 尝试停止分选功能
        /// </summary>
        /// <returns></returns>
        bool SortingClose();

        /// <summary>
        /// 吹气执行接口
        /// </summary>
        /// <param name="blowNo">执行的气阀号</param>
        void TriggerBlow(ushort blowNo);

        /// <summary>
        /// 获得当前的分选状态
        /// </summary>
        SortingPieceStatus GetSortingStatus();

        /// <summary>
        /// 立即停止XYZT的连续运动, 先减速再停车（非伺服紧急制动）
        /// </summary>
        void StopEmergency();

        /// <summary>
        /// 置位置
        /// </summary>
        void SetPosition(ushort axis, int position);

        /// <summary>
        /// 读位置
        /// </summary>
        int GetPosition(ushort axis);

        /// <summary>
        /// 置编码器值
        /// </summary>
        void SetEncoder(ushort axis, int value);

        /// <summary>
        /// 读编码器值
        /// </summary>
        int GetEncoder(ushort axis);

        /// <summary>
        /// 读当前速度
        /// </summary>
        double GetSpeed(ushort axis);

        /// <summary>
        /// 停止运动
        /// </summary>
        void Stop(ushort axis, bool sevonOff = false, ushort mode = 0);

    }

    /// <summary>
    /// IO监听模式
    /// </summary>
    public enum IOMonitorMode
    {
        /// <summary>
        /// None is -1, so the default value 0 of this enum is Low, not None. The Description text
        /// is meant for display.
        /// </summary>
        [Description("不监听")]
        None = -1,

        [Description("监听低电平")]
        Low = 0,

        [Description("监听高电平")]
        High = 1,

        [Description("监听所有")]
        Both = 2,
    }

    /// <summary>
    /// IO端口事件类型
    /// </summary>
    public enum IOPortEventType
    {
        /// <summary>
        /// 进料
        /// </summary>
        [Description("进料")]
        Feed,

        /// <summary>
        /// 触发相机拍摄
        /// </summary>
        [Description("相机触发")]
        Camera,

        /// <summary>
        /// 吹气分选
        /// </summary>
        [Description("吹气")]
        Blow,

        /// <summary>
        /// 启动操作
        /// </summary>
        [Description("启动")]
        Start,

        /// <summary>
        /// 停止操作
        /// </summary>
        [Description("停止(暂停)")]
        Stop,

        /// <summary>
        /// 急停操作
        /// </summary>
        [Description("急停")]
        Emergency,

        /// <summary>
        /// 复位操作
        /// </summary>
        [Description("复位")]
        Reset,

        /// <summary>
        /// 发出报警
        /// </summary>
        [Description("报警")]
        Alarm,

        /// <summary>
        /// 点亮三色灯
        /// </summary>
        [Description("三色灯")]
        ThreeColorLight,

        /// <summary>
        /// 控制震动盘
        /// </summary>
        [Description("震动盘")]
        VibratingPlate,

        /// <summary>
        /// 控制光源
        /// </summary>
        [Description("光源控制")]
        Lighting,

        /// <summary>
        /// 切换设置
        /// </summary>
        [Description("切换物料")]
        ChangeSetting,

        /// <summary>
        /// 发起心跳
        /// </summary>
        [Description("心跳信号")]
        Ping,

        /// <summary>
        /// 其他
        /// </summary>
        [Description("其他")]
        Other = 999,
    }

    /// <summary>
    /// 心跳模式
    /// </summary>
    public enum IoHeartBeatMode
    {
        /// <summary>
        /// 正常模式
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 回应模式
        /// </summary>
        Echo = 1,

        /// <summary>
        /// 脉冲模式
        /// </summary>
        Pulse = 2,
    }
}
