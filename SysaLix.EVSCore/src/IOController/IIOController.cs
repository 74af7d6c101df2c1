using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.IOController
{
    /// <summary>
    /// IO卡控制器
    /// </summary>
    public interface IIOController : IPeripheralController
    {
        /// <summary>
        /// IO卡端口起始下标
        /// </summary>
        int PortNoStartedFrom { get; }

        /// <summary>
        /// IO卡个数
        /// </summary>
        int CardNum { get; }

        /// <summary>
        /// 错误信息
        /// </summary>
        string LastError { get; set; }

        /// <summary>
        /// 信号持续时间(单位ms)
        /// </summary>
        int SignalDurationInMs { get; set; }

        /// <summary>
        /// 设定的默认IO发送表示信号的电信号 
        /// 默认为高电平
        /// </summary>
        bool DefaultVoltIsHighVolt { get; set; }

        /// <summary>
        /// 读取输入口数字信号
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <returns></returns>
        int ReadInput(int port);

        /// <summary>
        /// 对指定的节点读取输入口数字信号
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <param name="node">节点序号</param>
        /// <returns></returns>
        int ReadInputEx(int port, int node);

        /// <summary>
        /// 批量读取输入口数字信号
        /// </summary>
        /// <param name="portNo">端口序号</param>
        /// <returns></returns>
        uint ReadInputBatch(int portNo);

        /// <summary>
        /// 批量获取指定节点中指定序号的输入口数字信号
        /// </summary>
        /// <param name="portNo">端口序号</param>
        /// <param name="node">节点序号</param>
        /// <returns></returns>
        uint ReadInputBatchEx(int portNo, int node);

        /// <summary>
        /// 读取输出口数字信号
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <returns></returns>
        int ReadOutput(int port);

        /// <summary>
        /// 获取指定节点中指定序号的输出口数字信号
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <param name="node">节点序号</param>
        /// <returns></returns>
        int ReadOutputEx(int port, int node);

        /// <summary>
        /// 批量读取输出口数字信号
        /// </summary>
        /// <param name="portNo">端口序号</param>
        /// <returns></returns>
        uint ReadOutputBatch(int portNo);

        /// <summary>
        /// 批量获取指定节点中指定序号的端口的输入口数字信号
        /// </summary>
        /// <param name="portNo">端口序号</param>
        /// <param name="node">节点序号</param>
        /// <returns></returns>
        uint ReadOutputBatchEx(int portNo, int node);

        /// <summary>
        /// 向指定端口写入数字信号
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <param name="val">数值</param>
        /// <returns></returns>
        int Write(int port, int val);

        /// <summary>
        /// 向指定节点中指定序号的端口写入数字信号
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <param name="node">节点序号</param>
        /// <param name="val">数值</param>
        /// <returns></returns>
        int WriteEx(int port, int node, int val);

        /// <summary>
        /// 批量向端口写入数字信号
        /// </summary>
        /// <param name="portNo">端口序号</param>
        /// <param name="val">数值</param>
        /// <returns></returns>
        int WriteBatch(int portNo, uint val);

        /// <summary>
        /// 批量向指定节点中指定序号的端口写入数字信号
        /// </summary>
        /// <param name="portNo">端口序号</param>
        /// <param name="node">节点序号</param>
        /// <param name="val">数值</param>
        /// <returns></returns>
        int WriteBatchEx(int portNo, int node, uint val);

        /// <summary>
        /// 发信号
        /// </summary>
        /// <param name="port">IO口号</param>
        /// <param name="defaultHighVolt">测试使用,正常全使用该接口里默认的高低电平</param>
        /// <param name="asyncMode">是否异步等待发送完成</param>
        /// <returns>成功与否</returns>
        bool Signal(int port, bool defaultHighVolt = true, bool asyncMode = true);

        /// <summary>
        /// 发信号
        /// </summary>
        /// <param name="port">IO口号</param>
        /// <param name="durationInMs"></param>
        /// <param name="defaultHighVolt">测试使用,正常全使用该接口里默认的高低电平</param>
        /// <param name="asyncMode">是否异步等待发送完成</param>
        /// <returns>成功与否</returns>
        bool Signal(int port, int durationInMs, bool defaultHighVolt = true, bool asyncMode = true);

        /// <summary>
        /// 是否为高电平
        /// </summary>
        /// <param name="port">端口序号</param>
        /// <returns></returns>
        bool IsHighVolt(int port);
    }
}
