/*
 * Lists the kinds of project settings, from detection defaults through IO, PLC, serial, network
 * and device-specific parameters.
 */
namespace SysaLix.EVSCore.Project
{
    /// <summary>
    /// No member has an explicit value, so each takes its position counted from 0; inserting a
    /// member shifts every later value.
    /// </summary>
    public enum ProjectSettingType
    {
        Default, //检测参数

        #region IO输入和输出
        IOInput,   //输入参数

        IOOutput,  //输出参数
        #endregion

        IOMotion,  //电机控制

        FileOutput, //文件输出参数

        #region PLC输入和输出
        PLCInput,   //输入参数

        PLCOutput,  //输出参数
        #endregion

        FTP,        //FTP参数
        
        Lighting,   //光源参数

        ZoomLens,   //变倍镜头参数

        #region 串口输入和输出
        ComInput,

        ComOutput,
        #endregion

        BarCode,        //条码枪参数

        #region 网络输入和输出
        NetworkInput,

        NetworkOutput,
        #endregion

        IOControl, //IO控制器参数
    }
}
