using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using IImage = SysaLix.EVSCore.Camera.IImage;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具
    /// </summary>
    public interface IAlgorithmTool : ICloneable
    {
        int CcdIndex { get; }

        /// <summary>
        /// 算法工具Id
        /// 由系统生成，具有唯一性
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        string Code { get; }

        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 显示序列
        /// </summary>
        int DisplaySequence { get; set; }

        /// <summary>
        /// 是否停用
        /// </summary>
        bool IsDisabled { get; set; }

        /// <summary>
        /// 设置颜色取色信息
        /// </summary>
        IColorPickUpInfo ColorPickUpInfo { get; set; }

        /// <summary>
        /// 预处理链, 包含一组执行顺序环环相扣的预处理算法
        /// </summary>
        PreprocessorChain Preprocessors { get; set; }

        /// <summary>
        /// 序列(用于判定后续算法使用)
        /// </summary>
        [JsonIgnore]
        long Sequence { get; set; }

        /// <summary>
        /// 是否是NG
        /// </summary>
        [JsonIgnore]
        bool IsNg { get; }

        /// <summary>
        /// 算法类型编码
        /// </summary>
        string CategoryCode { get; }

        /// <summary>
        /// 获取图像
        /// </summary>
        [JsonIgnore]
        Bitmap Image { get; set; }

        /// <summary>
        /// 设置图像
        /// </summary>
        /// <param name="image">待设置的图像</param>
        /// <param name="autoProcess">是否自动处理图像, true则进行一次算法运行</param>
        /// <returns></returns>
        OperationResult SetImage(Bitmap image, bool autoProcess = false);

        /// <summary>
        /// 获取输入属性
        /// </summary>
        /// <returns></returns>
        Common.Property.InputProperty[] GetInputProperties();

        /// <summary>
        /// 获取输出属性
        /// </summary>
        /// <returns></returns>
        Common.Property.OutputProperty[] GetOutputProperties();

        /// <summary>
        /// 输入属性集合
        /// </summary>
        Common.Property.PropertyValueCollection InputProperties { get; }

        /// <summary>
        /// 输出属性集合
        /// </summary>
        Common.Property.OutputPropertyCollection OutputProperties { get; }

        /// <summary>
        /// 算法工具执行方法
        /// </summary>
        /// <param name="editMode">编辑模式/可编辑输出属性</param>
        /// <returns></returns>
        OperationResult Run(bool editMode = false);

        /// <summary>
        /// 执行耗费的时间
        /// </summary>
        [JsonIgnore]
        int TimeElapsed { get; }

        /// <summary>
        /// 算法工具执行所耗费的时间和所花费的时间比
        /// </summary>
        [JsonIgnore]
        int TimeElapsedBeforeRun { get; }

        /// <summary>
        /// 算法是否已经完成执行
        /// </summary>
        [JsonIgnore]
        bool IsFinished { get; }

        /// <summary>
        /// 算法是否取消执行
        /// </summary>
        [JsonIgnore]
        bool IsCancelExecute { get; }

        /// <summary>
        /// 算法工具信息
        /// </summary>
        AlgorithmToolInfo ToolInfo { get; }

        /// <summary>
        /// 执行结果
        /// </summary>
        [JsonIgnore]
        OperationResult OperationResult { get; }

        /// <summary>
        /// 检测基准图编码
        /// 通过此检测匹配对应的基准图
        /// 现已控制为唯一
        /// </summary>
        string DetectionReferenceImageCode { get; set; }

        /// <summary>
        /// 基准图
        /// </summary>
        [JsonIgnore]
        IReferenceImage DetectionReferenceImage { get; set; }

        /// <summary>
        /// 引用的图片算法工具ID
        /// </summary>
        string SourceImageAlgorithmToolId { get; set; }

        /// <summary>
        /// 获取目标算法
        /// </summary>
        [JsonIgnore]
        IAlgorithmTool SourceImageAlgorithmTool { get; set; }

        /// <summary>
        /// Only this Id is persisted. The tool object below is JSON-ignored and must be set again
        /// after loading.
        /// </summary>
        string PositionCorrectionAlgorithmToolId { get; set; }

        /// <summary>
        /// Not serialized; it is the resolved object for PositionCorrectionAlgorithmToolId.
        /// </summary>
        [JsonIgnore]
        AbstractPositionCorrectionAlgorithmTool PositionCorrectionAlgorithmTool { get; set; }

        /// <summary>
        /// 坐标系算法工具ID
        /// </summary>
        string CoordinateSystemAlgorithmToolId { get; set; }

        /// <summary>
        /// Not serialized; it is the resolved object for CoordinateSystemAlgorithmToolId.
        /// </summary>
        [JsonIgnore]
        AbstractCoordinateSystemAlgorithmTool CoordinateSystemAlgorithmTool { get; set; }

        /// <summary>
        /// 掩膜图像编码
        /// </summary>
        string DetectionMaskImageCode { get; set; }

        /// <summary>
        /// 掩膜图像基准
        /// </summary>
        [JsonIgnore]
        IReferenceImage DetectionMaskImage { get; set; }

        /// <summary>
        /// 是否支持添加掩模图
        /// </summary>
        bool SupportMaskImage { get; }

        /// <summary>
        /// 像素当量数据
        /// </summary>
        [JsonIgnore]
        double LengthPerPixel { get; set; }

        /// <summary>
        /// 依赖的算法工具的Id列表
        /// </summary>
        List<string> Ids4AlgorithmToolsToDependOn { get; set; }

        /// <summary>
        /// 依赖的算法工具列表
        /// </summary>
        List<IAlgorithmTool> AlgorithmToolsToDependOn { get; }

        /// <summary>
        /// 设置依赖的算法工具列表
        /// </summary>
        /// <param name="algorithmTools"></param>
        void SetAlgorithmToolsToDependOn(List<IAlgorithmTool> algorithmTools);

        /// <summary>
        /// 初始化算法工具
        /// </summary>
        /// <param name="algorithmTools"></param>
        /// <param name="editMode"></param>
        void Init(IEnumerable<AlgorithmTools.IAlgorithmTool> algorithmTools, bool editMode = true);

        /// <summary>
        /// 根据位置矫正信息转换(矫正)ROI的位置和角度
        /// </summary>
        /// <param name="positionCorrectionInfo">经过严重的位置矫正信息(自校正的信息)</param>
        void TransformRoi(PositionCorrectionInfo positionCorrectionInfo);

        /// <summary>
        /// 算法执行前预处理得到的图像
        /// </summary>
        Bitmap PreprocessedImage { get; }

        /// <summary>
        /// 预处理图像已更新
        /// </summary>
        event EventHandler PreprocessedImageUpdated;

        /// <summary>
        /// 算法处理完毕后处理图像被更新
        /// </summary>
        event EventHandler ProcessedImageUpdated;

        /// <summary>
        /// 取色点更新
        /// </summary>
        event EventHandler ImagePickedColorUpdated;

        /// <summary>
        /// 产量统计
        /// </summary>
        [JsonIgnore]
        Project.Statistics YieldStatistics { get; }

        /// <summary>
        /// 缩略图图标
        /// </summary>
        [JsonIgnore]
        Image ThumbIcon { get; set; }

        /// <summary>
        /// 处理完毕事件
        /// </summary>
        [JsonIgnore]
        System.Threading.ManualResetEvent ProcessFinishedEvent { get; }

        /// <summary>
        /// Serialized together with the tool, unlike the JSON-ignored members.
        /// </summary>
        AlgorithmToolExecutionCondition ExecutionCondition { get; set; }

        /// <summary>
        /// 图像
        /// </summary>
        [JsonIgnore]
        Image3D Image3D { get; set; }

        /// <summary>
        /// 设置待检测图像
        /// </summary>
        /// <param name="image3D">待设置的图像</param>
        /// <param name="autoProcess">是否自动处理图像, true则进行一次算法运行</param>
        /// <returns></returns>
        OperationResult SetImage(Image3D image3D, bool autoProcess = false);

        /// <summary>
        /// 清空图像 
        /// 使占用的内存可以进行释放
        /// </summary>
        void DisposeImage();

        /// <summary>
        /// Only this Id is persisted. DatumPlaneAlgorithmTool is JSON-ignored and must be set again
        /// after loading.
        /// </summary>
        string DatumPlaneAlgorithmToolId { get; set; }

        /// <summary>
        /// 基本平面算法工具
        /// </summary>
        [JsonIgnore]
        AbstractDatumPlaneAlgorithmTool DatumPlaneAlgorithmTool { get; set; }
    }
}
