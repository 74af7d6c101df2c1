namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 相机的状态
    /// </summary>
    public enum CameraState
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unkown = 0,

        /// <summary>
        /// 已连接
        /// </summary>
        Connected = 1,

        /// <summary>
        /// 未连接
        /// </summary>
        Disconnect = 2,

        /// <summary>
        /// 准备
        /// </summary>
        Standby = 3,

        /// <summary>
        /// 运行
        /// </summary>
        Busy = 4,
    }
}
