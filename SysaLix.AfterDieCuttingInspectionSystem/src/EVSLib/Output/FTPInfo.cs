/*
 * Settable FTP server settings whose defaults are an empty host and empty credentials, the
 * standard FTP port 21, and the root directory.
 */
namespace SysaLix.EVSLib.Output
{
    /// <summary>
    /// FTP服务器信息
    /// </summary>
    public class FTPInfo
    {
        public string Host { get; set; } = string.Empty;

        public int Port { get; set; } = 21;

        public string Username { get; set; } = string.Empty;

        public string Password { get; set; } = string.Empty;

        /// <summary>
        /// 服务器上的目录，以/开头
        /// </summary>
        public string Dir { get; set; } = "/";
    }
}
