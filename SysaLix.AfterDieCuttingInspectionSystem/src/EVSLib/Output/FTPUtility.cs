/*
 * Checks an FTP server by sending a directory listing request and reports the outcome as an
 * OperationResult. Any exception, including a timeout or a refused login, becomes a failed result
 * carrying the exception message.
 */
using System;
using System.Net;
using SysaLix.EVSCore.Common;
using SysaLix.Log;

namespace SysaLix.EVSLib.Output
{
    /// <summary>
    /// FTP操作
    /// </summary>
    public static class FTPUtility
    {
        /// <summary>
        /// 连接FTP服务器并列出指定目录，以检查地址、账号和目录是否可用
        /// </summary>
        public static OperationResult ConnectServer(string host, int port, string user, string password, string dir)
        {
            try
            {
                // The URI is built from scheme, host, port and dir as the path. Timeout is in
                // milliseconds, so the check gives up after five seconds without a response.
                var request = (FtpWebRequest)WebRequest.Create(new UriBuilder("ftp", host, port, dir).Uri);
                request.Method = WebRequestMethods.Ftp.ListDirectory;
                request.Credentials = new NetworkCredential(user, password);
                request.Timeout = 5000;
                using (var response = (FtpWebResponse)request.GetResponse())
                {
                    return new OperationResult(true, $"FTP连接成功:{response.StatusDescription?.Trim()}");
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error($"FTP连接失败:{host}:{port}{dir}", ex);
                return new OperationResult(false, $"FTP连接失败:{ex.Message}");
            }
        }
    }
}
