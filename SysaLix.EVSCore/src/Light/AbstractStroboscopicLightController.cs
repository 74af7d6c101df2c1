using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.Light
{
    /// <summary>
    /// 频闪控制器抽象基类
    /// </summary>
    public abstract class AbstractStroboscopicLightController :
        AbstractLightController,
        IStroboscopicLightController
    {
        /// <summary>
        /// 获取频闪脉宽
        /// </summary> 
        /// <param name="channel"> 光源通道（端口号）</param>
        /// <returns> 返回频闪脉宽.单位:微秒</returns>
        public abstract int GetPlusWidth(int channel);

        /// <summary>
        ///  设置频闪脉宽
        /// </summary>
        /// <param name="channel"> 光源通道（端口号）</param>
        /// <param name="width"> 频闪脉宽.单位:微秒</param>
        /// <returns> 执行结果 </returns>
        public abstract bool SetPlusWidth(int channel, int width);

        /// <summary>
        /// 是否外部触发
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <returns> 返回是否是外部触发模式 </returns>
        public abstract bool IsExternalTrigger(int channel);

        /// <summary>
        ///  设置光源外部触发模式
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <param name="externalTigger"> 是否为外部触发模式 </param>
        /// <returns> 执行结果 </returns> 
        public abstract bool SetExternalTrigger(int channel, bool externalTigger);

        /// <summary>
        /// 获取光源触发延迟
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <returns> 返回光源触发延迟(微秒) </returns> 
        public abstract int GetTriggerDelay(int channel);

        /// <summary>
        /// 设置光源触发延迟
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <param name="delay"> 光源触发延迟(微秒) </param>
        /// <returns> 执行结果 </returns> 
        public abstract bool SetTriggerDelay(int channel, int delay);


        /// <summary>
        /// 获取光源触发频率
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <returns> 返回光源触发分频比 </returns> 
        public abstract int GetTriggerRatio(int channel);

        /// <summary>
        /// 设置光源触发分频比
        /// </summary>
        /// <param name="channel"> 光源端口 </param>
        /// <param name="ratio"> 光源触发分频比 </param>
        /// <returns>执行结果</returns>
        public abstract bool SetTriggerRatio(int channel, int ratio);


        /// <summary>
        /// 获取光源内部频率
        /// <para> 当且仅当内部触发模式下有效 </para>
        /// </summary>
        /// <param name="channel">光源端口号</param> 
        /// <returns>返回光源内部频率周期 单位:微秒</returns>
        public abstract int GetInternalTriggerPeriod(int channel);

        /// <summary>
        /// 设置光源内部频率 频率为周期倒数
        /// <para>当且仅当内部触发模式下有效</para>
        /// </summary>
        /// <param name="channel"> 光源端口号 </param>
        /// <param name="period"> 光源内部频率 单位:微秒</param>
        /// <returns> 执行结果 </returns> 
        public abstract bool SetInternalTriggerPeriod(int channel, int period);
    }
}
