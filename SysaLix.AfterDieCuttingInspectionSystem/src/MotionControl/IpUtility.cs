using System;
using System.Net;
using System.Net.NetworkInformation;

namespace SysaLix.EVSCore.Common
{
    public static class IpUtility
    {
        /// <summary>
        /// 判断 IP 地址是否可达（一次 Ping，等待 1 秒）
        /// </summary>
        public static bool IsReachableIp(string ip)
        {
            if (!IPAddress.TryParse(ip, out IPAddress address)) return false;
            try
            {
                using (var ping = new Ping())
                {
                    return ping.Send(address, 1000).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                // A ping that cannot be sent (no permission, unsupported address family) counts as unreachable.
                return false;
            }
        }
    }
}
