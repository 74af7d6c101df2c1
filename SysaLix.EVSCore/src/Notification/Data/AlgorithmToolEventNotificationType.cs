/*
 * Names the stages reported while an algorithm tool runs, listed from run start through
 * preprocessing to run finish.
 */
namespace SysaLix.EVSCore.Notification.Data
{
    public enum AlgorithmToolEventNotificationType
    {
        AlgorithmToolRunStarted,            //开始运行算法工具

        AlgorithmToolPreprocessStarted,     //开始预处理

        AlgorithmToolPreprocessFinished,    //完成预处理

        AlgorithmToolRunFinished,           //完成运行算法工具
    }
}
