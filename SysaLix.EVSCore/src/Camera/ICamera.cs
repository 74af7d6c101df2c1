using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSCore.Peripheral;
using System.Collections.Generic;
using System.Drawing;

namespace SysaLix.EVSCore.Camera
{
    /// <summary>
    /// 相机接口
    /// </summary>
    public interface ICamera : IPeripheral
    {
        /// <summary>
        /// 设备索引
        /// </summary>
        uint DeviceIndex { get; set; }

        /// <summary>
        /// 宽度
        /// </summary>
        uint Width { get; }

        /// <summary>
        /// 高度
        /// </summary>
        uint Height { get; }

        /// <summary>
        /// 相机配置
        /// </summary>
        ICameraConfig Config { get; set; }

        /// <summary>
        /// 序列
        /// 用于程序判定用
        /// </summary>
        long Sequence { get; set; }

        /// <summary>
        /// 相机状态
        /// </summary>
        CameraState State { get; }

        /// <summary>
        /// 是否已经连接
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// 是否是3D相机
        /// </summary>
        bool Is3DCamera { get; }

        /// <summary>
        /// 相机所连端口
        /// </summary>
        int Port { get; }

        /// <summary>
        /// 获取相机属性的元数据
        /// </summary>
        /// <returns></returns>
        InputProperty[] GetPropertyMetadata();

        /// <summary>
        /// 属性值
        /// </summary>
        PropertyValueCollection Properties { get; }

        /// <summary>
        /// 应用属性配置
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        OperationResult ApplyProperty(InputProperty property);

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        OperationResult Init();

        /// <summary>
        /// 反初始化
        /// </summary>
        /// <returns></returns>
        OperationResult Uninit();

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns></returns>
        OperationResult Connect();

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns></returns>
        OperationResult Disconnect();

        /// <summary>
        /// 获取IP信息
        /// </summary>
        /// <returns></returns>
        CameraIpInfo GetCameraIpInfo();

        /// <summary>
        /// 设置IP信息
        /// </summary>
        /// <param name="ipInfo"></param>
        /// <returns></returns>
        bool SetCameraIpInfo(CameraIpInfo ipInfo);

        /// <summary>
        /// 开始出图
        /// </summary>
        /// <returns></returns>
        OperationResult Start();

        /// <summary>
        /// 停止出图
        /// </summary>
        /// <returns></returns>
        OperationResult Stop();

        /// <summary>
        /// 获取支持的像素格式列表
        /// </summary>
        /// <returns></returns>
        string[] GetSupportedPixelFormats();

        /// <summary>
        /// 获取当前像素格式
        /// </summary>
        /// <returns></returns>
        string GetPixelFormat();

        /// <summary>
        /// 设置像素格式
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        bool SetPixelFormat(string format);

        /// <summary>
        /// 获取支持的触发源列表
        /// </summary>
        /// <returns></returns>
        string[] GetSupportedTriggerSources();

        /// <summary>
        /// 获取当前的触发源
        /// </summary>
        /// <returns></returns>
        string GetTriggerSource();

        /// <summary>
        /// 设置触发源
        /// </summary>
        /// <param name="triggerSource"></param>
        /// <returns></returns>
        bool SetTriggerSource(string triggerSource);

        /// <summary>
        /// 判断是否已经开启触发模式
        /// </summary>
        /// <returns></returns>
        bool IsTriggerMode();

        /// <summary>
        /// 设置触发模式
        /// </summary>
        /// <param name="on"></param>
        /// <returns></returns>
        bool SetTriggerMode(bool on);

        /// <summary>
        /// 设置为软触发模式
        /// </summary>
        /// <returns></returns>
        bool SetSoftTriggerMode();

        /// <summary>
        /// 软触发
        /// </summary>
        /// <returns></returns>
        bool SoftTrigger();

        /// <summary>
        /// 获取触发延迟
        /// </summary>
        /// <returns></returns>
        int GetTriggerDelay();

        /// <summary>
        /// 设置触发延迟
        /// </summary>
        /// <param name="triggerDelay"></param>
        /// <returns></returns>
        bool SetTriggerDelay(int triggerDelay);

        /// <summary>
        /// 获取曝光时间
        /// </summary>
        /// <returns></returns>
        int GetExposure();

        /// <summary>
        /// 设置曝光时间
        /// </summary>
        /// <param name="expoValue"></param>
        /// <returns></returns>
        bool SetExposure(int expoValue);

        /// <summary>
        /// 获取增益
        /// </summary>
        /// <returns></returns>
        float GetGain();

        /// <summary>
        /// 设置增益
        /// </summary>
        /// <param name="gainValue"></param>
        /// <returns></returns>
        bool SetGain(float gainValue);

        /// <summary>
        /// 是否开启了增益
        /// </summary>
        /// <returns></returns>
        bool IsGainEnabled();

        /// <summary>
        /// 获取伽马
        /// </summary>
        /// <returns></returns>
        float GetGamma();

        /// <summary>
        /// 设置伽马
        /// </summary>
        /// <param name="gammaValue"></param>
        /// <returns></returns>
        bool SetGamma(float gammaValue);

        /// <summary>
        /// 是否开启了伽马
        /// </summary>
        /// <returns></returns>
        bool IsGammaEnabled();

        /// <summary>
        /// 获取支持的白平衡模式列表
        /// </summary>
        /// <returns></returns>
        string[] GetSupportedWhiteBalanceType();

        /// <summary>
        /// 获取白平衡模式
        /// </summary>
        /// <returns>模式名称</returns>
        string GetWhiteBalanceType();

        /// <summary>
        /// 设置白平衡模式
        /// </summary>
        /// <returns></returns>
        bool SetWhiteBalanceType(string type);

        /// <summary>
        /// 获取白平衡参数
        /// </summary>
        /// <returns></returns>
        float[] GetWhiteBalance();

        /// <summary>
        /// 设置白平衡参数
        /// </summary>
        /// <param name="whiteBalance"></param>
        /// <returns></returns>
        bool SetWhiteBalance(float[] whiteBalance);

        /// <summary>
        /// 获取ROI
        /// </summary>
        /// <returns></returns>
        Rectangle GetROI();

        /// <summary>
        /// 设置ROI
        /// </summary>
        /// <returns></returns>
        bool SetROI(ref int offsetX, ref int offsetY, ref int width, ref int height);

        /// <summary>
        /// 获取数字增益
        /// </summary>
        int GetDigitalShift();

        /// <summary>
        /// 设置数字增益
        /// </summary>
        bool SetDigitalShift(int shiftValue);

        /// <summary>
        /// 加载相机参数
        /// </summary>
        /// <returns>相机参数结构</returns>
        void LoadCameraParam();

        /// <summary>
        /// 写入相机参数
        /// </summary>
        /// <returns>相机参数结构</returns>
        void StoreCameraParam();

        /// <summary>
        /// 用软件方式获取一张图片
        /// </summary>
        /// <returns>位图</returns>
        OperationResult<Bitmap> FetchImage();

        /// <summary>
        /// 用软件方式获取一张图片
        /// </summary>
        /// <param name="timeoutInMs">超时时间，毫秒</param>
        /// <returns>位图</returns>
        OperationResult<Bitmap> FetchImage(uint timeoutInMs);

        /// <summary>
        /// The 3D counterpart of FetchImage, reporting success or failure through OperationResult.
        /// </summary>
        OperationResult<Image3D> FetchImage3D();

        /// <summary>
        /// The same as FetchImage3D, with a time limit given in milliseconds.
        /// </summary>
        OperationResult<Image3D> FetchImage3D(uint timeoutInMs);

        /// <summary>
        /// 获得参数可设置的阈值区间
        /// </summary>
        /// <returns></returns>
        List<float> GetParamLimit();
    }
}
