namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// Holds dotted IPv4 strings; parsing them is not checked here.
    /// </summary>
    public class CameraIpInfo
    {
        /// <summary>
        /// 相机IP；比如192.168.1.2
        /// </summary>
        public string Ip;

        /// <summary>
        /// 子网掩码;比如255.255.255.0
        /// </summary>
        public string SubnetMask;

        /// <summary>
        /// 网关;比如192.168.1.2
        /// </summary>
        public string Gateway;
    }
}
