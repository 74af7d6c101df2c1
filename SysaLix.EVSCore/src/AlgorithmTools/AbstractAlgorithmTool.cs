/*
 * Runs vision algorithm tools through a shared pipeline: a subclass supplies its input and output
 * property definitions and a DoRun body, and this base class does everything around it. The
 * constructor and Init match the stored property collections to the subclass definitions. Init
 * also resolves, by Id, the tools that supply the image, position correction, coordinate system
 * and datum plane. Run waits for its dependencies, checks execution conditions against Lua nodes
 * published by earlier tools, and loads the image. It then applies position correction, color
 * pick-up and the preprocessor chain, calls DoRun, scales physical outputs, and finally publishes
 * results and signals ProcessFinishedEvent.
 */
using SysaLix.EVSCore.Camera;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using SysaLix.EVSCore.Notification;
using SysaLix.EVSCore.Notification.Data;
using SysaLix.EVSCore.Preprocessor;
using SysaLix.EVSCore.Project;
using SysaLix.EVSCore.ScriptLua;
using SysaLix.Log;
using SysaLix.PluginCore.Json;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 算法工具抽象类
    /// </summary>
    public abstract class AbstractAlgorithmTool : IAlgorithmTool, ICloneable, IDisposable
    {
        #region Fields

        /// <summary>
        /// 图像
        /// </summary>
        protected Bitmap _image;
        /// <summary>
        /// Backing field for Image3D; like _image, it is owned by the tool and disposed by the
        /// property setter when another object replaces it.
        /// </summary>
        protected Image3D _image3D;
        #endregion

        #region 子类必须实现

        /// <summary>
        /// 获取具体算法工具的输入属性
        /// </summary>
        /// <returns></returns>
        public abstract InputProperty[] GetInputProperties();

        /// <summary>
        /// 获取具体算法工具的输出属性
        /// </summary>
        /// <returns></returns>
        public abstract OutputProperty[] GetOutputProperties();

        /// <summary>
        /// 子类实现的具体算法工具的执行逻辑
        /// </summary>
        /// <param name="editMode">是否算法编辑模式</param>
        /// <returns></returns>
        protected abstract OperationResult DoRun(bool editMode = false);

        #endregion

        /// <summary>
        /// 图片处理链
        /// </summary>
        public PreprocessorChain Preprocessors { get; set; } = new PreprocessorChain();

        /// <summary>
        /// 算法处理结果
        /// </summary>
        public OperationResult OperationResult { get; protected set; } = new OperationResult { Success = true };

        /// <summary>
        /// 依赖算法工具的Id列表
        /// </summary>
        public List<string> Ids4AlgorithmToolsToDependOn { get; set; } = new List<string>();

        /// <summary>
        /// 依赖的目标算法工具
        /// </summary>
        [JsonIgnore]
        public List<IAlgorithmTool> AlgorithmToolsToDependOn { get; set; } = new List<IAlgorithmTool>();

        /// <summary>
        /// 算法工具执行完成事件
        /// </summary>
        public System.Threading.ManualResetEvent ProcessFinishedEvent { get; } = new System.Threading.ManualResetEvent(false);

        /// <summary>
        /// 执行条件
        /// </summary>
        public AlgorithmToolExecutionCondition ExecutionCondition { get; set; } = new AlgorithmToolExecutionCondition();

        /// <summary>
        /// 构造函数
        /// </summary>
        protected AbstractAlgorithmTool()
        {
            // ToolInfo is read from the attribute on the runtime subclass type, so Code, Name and
            // CategoryCode describe the concrete tool rather than this base class.
            ToolInfo = AlgorithmToolAttribute.GetToolInfo(GetType());
            CategoryCode = ToolInfo.CategoryCode;
            Name = ToolInfo.Name;
            InputProperties = new PropertyValueCollection();
            OutputProperties = new OutputPropertyCollection();

            // The collections must exist before this call, because InitPropertyValues fills them
            // from the subclass's GetInputProperties and GetOutputProperties.
            InitPropertyValues();
            // YieldStatistics is counted once per Run in the finally block, with the tool's final
            // IsNg value.
            YieldStatistics = new Project.Statistics();
        }

        /// <summary>
        /// 初始化属性值
        /// </summary>
        protected void InitPropertyValues()
        {
            // Example: the stored keys are {A, B} and the subclass now defines {B, C}. Then C is
            // added with its default value, A is removed, and B keeps whatever value was stored.
            var inputProperties = GetInputProperties();
            // 此处求差集 Except 的原因是 键值对未进行 序列化及反序列化 此处需求的是在子类重载的重载方法中添加 新增属性 但目前逻辑是新增所有属性 若存在存储参数 则进行覆盖
            var deleteKeys = InputProperties.Keys.Except(inputProperties.Select(x => x.Code)).ToList();
            // 此处仅处理 新增无存储的属性
            foreach (var inputProperty in inputProperties)
            {
                // Existing entries are left alone, so a stored or user-edited value is never
                // overwritten by the default here.
                if (!InputProperties.ContainsKey(inputProperty.Code))
                {
                    var propertyValue = new PropertyValue { Property = inputProperty, Value = inputProperty.DefaultValue };
                    InputProperties.Add(inputProperty.Code, propertyValue);
                }
            }
            // 此处相减 主要因为 有存储属性文件及新增属性若保存则认为是有效属性 否则即为非目前子类有属性
            foreach (var key in deleteKeys)
            {
                // The keys to delete were collected before the loop that adds entries, so a newly
                // added key can never be removed in the same pass.
                InputProperties.Remove(key);
            }
            // Output properties follow the same add-missing and remove-stale rule, but new entries
            // get no value.
            var outputProperties = GetOutputProperties();
            var deleteOutPutKeys = OutputProperties.Keys.Except(outputProperties.Select(x => x.Code)).ToList();
            foreach (var outputProperty in outputProperties)
            {
                if (!OutputProperties.ContainsKey(outputProperty.Code))
                {
                    OutputProperties.Add(outputProperty.Code, new OutputPropertyValue() { Property = outputProperty });
                }
            }
            foreach (var key in deleteOutPutKeys)
            {
                OutputProperties.Remove(key);
            }
        } 

        /// <summary>
        /// InputProperty的Value发生变更触发的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertyValue_ValueChanged(object sender, EventArgs e)
        {
            // Other senders are ignored; only a PropertyValue can drive the visibility update.
            if (sender is PropertyValue propertyValue)
            {
                // The subclass hook runs first, so it sees the new value before any visibility
                // recalculation.
                OnInputPropertyValueChanged(propertyValue);
                // Every input property, including the changed one, re-evaluates its visibility
                // against the changed value and the whole collection.
                foreach (var inputPropertyValue in InputProperties)
                {
                    // 检查算法参数编辑界面上各控件的显示状态：可见或不可见
                    inputPropertyValue.Value.UpdateVisibility(propertyValue, InputProperties);
                }
            }
        }

        #region 算法工具基本信息相关 属性

        /// <summary>
        /// 对应当前算法工具的相机序号编号，取Id去掉末两位后的数值减1，Id为空时为0
        /// </summary>
        [JsonIgnore]
        public int CcdIndex
        {
            get
            {
                // A null, empty or blank Id maps to camera index 0.
                if (string.IsNullOrWhiteSpace(Id))
                {
                    return 0;
                }

                // The last two characters of Id are dropped and the rest is parsed and reduced by
                // one. Example: Id "305" gives "3", which parses to 3, giving index 2. A non-blank
                // Id shorter than two characters makes Substring throw.
                return Id.Substring(0, Id.Length - 2).ParseInt() - 1;
            }
        }

        /// <summary>
        /// Id
        /// 在构建算法流程过程中的编号
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 算法工具代码
        /// 一个算法工具对应一个代码，比如：贴付工具的代码是AlgorithmToolCode
        /// </summary>
        public string Code => ToolInfo.Code;

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// AlgorithmTool在流程中执行的顺序号
        /// </summary>
        public int DisplaySequence { get; set; }

        /// <summary>
        /// 是否禁用
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        /// 是否做为颜色抽取
        /// </summary>
        public IColorPickUpInfo ColorPickUpInfo { get; set; }

        /// <summary>
        /// 当前AlgorithmTool执行次序号
        /// </summary>
        public long Sequence { get; set; }

        /// <summary>
        /// 是否NG
        /// </summary>
        public bool IsNg
        {
            get
            {
                // A tool that has not finished, or was skipped by its execution condition, never
                // counts as NG.
                if (!IsFinished || IsCancelExecute)
                {
                    return false;
                }

                // A failed run always counts as NG. A successful run is NG when at least one
                // output property reports NG.
                if (OperationResult.Success)
                {
                    return OutputProperties.Any(d => d.Value.IsNg());
                }

                return true;
            }
        }

        /// <summary>
        /// 算法类别
        /// </summary>
        public string CategoryCode { get; }

        /// <summary>
        /// 预览处理后的图片
        /// </summary>
        [JsonIgnore]
        public Bitmap PreprocessedImage => Preprocessors.ProcessedImage;

        /// <summary>
        /// 图片处理链的ProcessedImage发生变更时触发事件
        /// </summary>
        public event EventHandler PreprocessedImageUpdated;

        /// <summary>
        /// 图片处理后，图片发生变更时触发事件 ProcessedImage，主要用于运行时
        /// </summary>
        public event EventHandler ProcessedImageUpdated;

        /// <summary>
        /// 对颜色抽取后的图片进行别的预处理，处理后的图片相关
        /// </summary>
        public event EventHandler ImagePickedColorUpdated;

        /// <summary>
        /// 处理的图像，主要用于运行时
        /// 设置Image均通过SetImage方法，其他地方不再直接调用该属性
        /// 由于直接设置赋值会影响剩余步骤获取的图片不对
        /// </summary>
        public Bitmap Image
        {
            // The getter returns the owned bitmap itself, not a copy, so callers must not dispose
            // it.
            get { return _image; }
            set
            {
                // Assigning the same object again returns early; otherwise the next line would
                // dispose the very bitmap being stored.
                if (ReferenceEquals(_image, value))
                {
                    return;
                }

                // The previous bitmap is disposed before being replaced, so any other holder of
                // that object loses a usable image.
                _image?.Dispose();

                _image = value;
            }
        }
        public Image3D Image3D
        {
            // Returns the owned 3D image object directly.
            get { return _image3D; }
            set
            {
                // Reassigning the same object is a no-op, which prevents it from disposing itself.
                if (ReferenceEquals(_image3D, value))
                {
                    return;
                }

                // The replaced 3D image is disposed, the same ownership rule as Image.
                _image3D?.Dispose();

                _image3D = value;
            }
        }

        /// <summary>
        /// 设置图像
        /// </summary>
        /// <param name="image">8位或24位的bitmap图像</param>
        /// <param name="autoProcess">设置图像后是否自动执行颜色抽取算法，运行时可以设置为true,运行前设置为false</param>
        public virtual OperationResult SetImage(Bitmap image, bool autoProcess = false)
        {
            // The result starts as success, so paths that change nothing, such as the same
            // reference, report success.
            var result = new OperationResult { Success = true };
            if (image == null)
            {
                // Null goes through the property setter, which disposes the current bitmap and
                // leaves Image empty.
                Image = null;
                return result;
            }

            // Passing the bitmap the tool already holds does nothing; without this check it would
            // be disposed on the next lines and then stored.
            if (_image != null && ReferenceEquals(_image, image))
            {
                return result;
            }

            // Only 8-bit or 24-bit bitmaps are accepted; for any other format the current image
            // stays untouched and the result carries the error.
            if (image.Is8Or24Bitmap())
            {
                // The field is written directly instead of through Image, but disposal of the old
                // bitmap is the same.
                _image?.Dispose();

                _image = image;

                // With autoProcess the image is corrected and color-picked right away. Position
                // correction must succeed first, or color pick-up is skipped.
                if (autoProcess)
                {
                    if (!PositionCorrect())
                    {
                        result.Success = false;
                        result.Message = "位置补正失败";
                    }
                    else
                    {
                        // ProcessColorPickUp may replace _image through the ref parameter with the
                        // bitmap returned by ColorPickUp.
                        result = ProcessColorPickUp(ref _image);
                    }
                }
            }
            else
            {
                result.Success = false;
                result.Message = "图像不是8位或24位";
                LoggerHelper.Error($"算法工具：T{Id},设置图像出错:图像不是8位或24位");
            }

            return result;
        }
        /// <summary>
        /// 3D counterpart of SetImage. A 3D image is accepted only when its Z3DImage is present;
        /// otherwise the call changes nothing and still returns success.
        /// </summary>
        public virtual OperationResult SetImage(Image3D image3D, bool autoProcess = false)
        {
            var result = new OperationResult { Success = true };
            if (image3D == null)
            {
                Image3D = null;
                return result;
            }

            // The same 3D object is not disposed and stored again.
            if (_image3D != null && ReferenceEquals(_image3D, image3D))
            {
                return result;
            }
            if(image3D.Z3DImage != null)
            {
                _image3D?.Dispose();

                _image3D = image3D;

                if (autoProcess)
                {
                    if (!PositionCorrect())
                    {
                        result.Success = false;
                        result.Message = "位置补正失败";
                    }
                    else
                    {
                        // Color pick-up works on a local copy of the reference to the 3D image's
                        // Image bitmap.
                        var image = _image3D.Image;
                        result = ProcessColorPickUp(ref image);
                    }
                }
                // The 2D Image of the 3D object is also passed to the Bitmap overload, so the
                // later 2D steps of Run work on it.
                SetImage(_image3D.Image);
            }

            return result;
        }

        /// <summary>
        /// 如果有颜色抽取，则进行抽取，否则直接返回
        /// </summary>
        protected OperationResult ProcessColorPickUp(ref Bitmap image, string logHeader = "")
        {
            // Without pick-up settings the image is left unchanged and the step counts as success.
            if (ColorPickUpInfo == null)
            {
                return new OperationResult { Success = true };
            }

            DetectionRegion searchRoiRegion = null;
            // Canvas tools restrict color pick-up to their search ROI, and a missing ROI fails the
            // step before any image work. Other tools pass a null region.
            if (this is AbstractAlgorithmCanvasTool algorithmCanvasTool)
            {
                searchRoiRegion = algorithmCanvasTool.GetSearchRoiRegion();
                if (searchRoiRegion == null)
                {
                    return new OperationResult<Bitmap> { Success = false, Message = "搜索区域不能为null", Data = null };
                }
            }

            // The timing is logged only when it reaches at least one whole millisecond.
            var start = DateTime.Now;
            var colorPickUpResult = ColorPickUp(image, ColorPickUpInfo, searchRoiRegion);
            var elapsed = (int)(DateTime.Now - start).TotalMilliseconds;
            if (elapsed > 0)
            {
                LoggerHelper.Debug($"{logHeader} ColorPickUp 耗时(ms): {elapsed}");
            }
            if (colorPickUpResult.Success)
            {
                LoggerHelper.Debug($"{Id} 算法颜色抽取结束，PickColor：{ColorPickUpInfo.PickUpPointRGB}");
                // On success the caller's reference is replaced with ColorPickUp's Data, and
                // ImagePickedColorUpdated is raised afterwards.
                image = colorPickUpResult.Data;
                OnImagePickedColorUpdated();
                return new OperationResult { Success = true };
            }

            // On failure the Bitmap-typed result is converted to a plain OperationResult, keeping
            // only the flag and message.
            return new OperationResult { Success = colorPickUpResult.Success, Message = colorPickUpResult.Message };
        }

        #endregion

        #region 属性

        /// <summary>
        /// 算法工具的输入属性值集
        /// 如前补正坐标、模板图像、宽度、特征、颜色抽取参数、阈值等
        /// </summary>
        public PropertyValueCollection InputProperties { get; set; }

        /// <summary>
        /// 算法工具的所有输出属性值集
        /// </summary>
        public OutputPropertyCollection OutputProperties { get; set; }

        /// <summary>
        /// 算法的具体令牌信息
        /// </summary>
        public AlgorithmToolInfo ToolInfo { get; set; }

        #endregion

        #region Run过程中的属性

        /// <summary>
        /// 算法工具检测过程中的检测基准参考图的Code
        /// </summary>
        public string DetectionReferenceImageCode { get; set; }

        /// <summary>
        /// 算法工具检测过程中的检测基准参考图 运行时对应的 实际图
        /// </summary>
        public IReferenceImage DetectionReferenceImage { get; set; }

        /// <summary>
        /// 源像算法工具Id
        /// </summary>
        public string SourceImageAlgorithmToolId { get; set; }

        /// <summary>
        /// 图像算法工具
        /// </summary>
        public IAlgorithmTool SourceImageAlgorithmTool { get; set; }

        /// <summary>
        /// 前位置补正算法工具Id
        /// </summary>
        public string PositionCorrectionAlgorithmToolId { get; set; }

        /// <summary>
        /// 位置补正算法工具
        /// </summary>
        public AbstractPositionCorrectionAlgorithmTool PositionCorrectionAlgorithmTool { get; set; }

        /// <summary>
        /// 坐标系算法工具Id
        /// </summary>
        public string CoordinateSystemAlgorithmToolId { get; set; }

        /// <summary>
        /// 坐标系算法工具
        /// </summary>
        public AbstractCoordinateSystemAlgorithmTool CoordinateSystemAlgorithmTool { get; set; }

        /// <summary>
        /// 基准面系算法工具Id
        /// </summary>
        public string DatumPlaneAlgorithmToolId { get; set; }

        /// <summary>
        /// 基准面系算法工具
        /// </summary>
        public AbstractDatumPlaneAlgorithmTool DatumPlaneAlgorithmTool { get; set; }
        /// <summary>
        /// Length of one pixel in physical units, set at runtime and not serialized.
        /// TransformResult2Physical uses it to scale outputs declared as
        /// PhysicalUnitOutputProperty.
        /// </summary>
        [JsonIgnore]
        public double LengthPerPixel { get; set; }
        #endregion
        /// <summary>
        /// 遮罩图Code
        /// </summary>
        public string DetectionMaskImageCode { get; set; }

        /// <summary>
        /// 遮罩图
        /// </summary>
        public IReferenceImage DetectionMaskImage { get; set; }

        /// <summary>
        /// 是否支持遮罩图
        /// </summary>
        public virtual bool SupportMaskImage => false;

        /// <summary>
        /// 颜色抽取方式枚举
        /// </summary>
        public enum ColorPickUpProcessTypeStateEnum
        {
            /// <summary>
            /// 无颜色抽取
            /// </summary>
            无 = 0,
            /// <summary>
            /// 彩色二值化
            /// </summary>
            彩色二值化 = 1,
            /// <summary>
            /// 彩色浓度
            /// </summary>
            彩色浓度 = 2,
            /// <summary>
            /// 灰度
            /// </summary>
            灰度 = 3
        }

        /// <summary>
        /// 设置依赖目标算法工具
        /// </summary>
        /// <param name="algorithmTools"></param>
        public void SetAlgorithmToolsToDependOn(List<IAlgorithmTool> algorithmTools)
        {
            // Both lists are cleared first, so the call replaces the dependencies instead of
            // adding to them. A null argument leaves the tool with no dependencies.
            AlgorithmToolsToDependOn.Clear();
            Ids4AlgorithmToolsToDependOn.Clear();

            if (algorithmTools != null)
            {
                // Tools and their Ids are added in the same order, so the two lists stay parallel.
                // Ids4AlgorithmToolsToDependOn is the serialized form of the dependencies.
                AlgorithmToolsToDependOn.AddRange(algorithmTools);
                Ids4AlgorithmToolsToDependOn.AddRange(algorithmTools.Select(a => a.Id).ToArray());
            }
        }

        #region 运行时属性

        /// <summary>
        /// 算法执行前的一些处理耗时
        /// </summary>
        public int TimeElapsedBeforeRun { get; private set; }

        /// <summary>
        /// 算法处理耗时
        /// </summary>
        public int TimeElapsed { get; private set; }

        /// <summary>
        /// 是否结束
        /// </summary>
        public bool IsFinished { get; protected set; }

        /// <summary>
        /// 是否根据条件取消了执行
        /// </summary>
        public bool IsCancelExecute { get; protected set; }

        /// <summary>
        /// 统计数据
        /// </summary>
        public Statistics YieldStatistics { get; private set; }

        /// <summary>
        /// 缩略图
        /// </summary>
        public System.Drawing.Image ThumbIcon { get; set; }

        #endregion

        #region Public方法

        /// <summary>
        /// 位置补正
        /// </summary>
        /// <returns>true:位置补正OK，false:位置补正失败</returns>
        protected bool PositionCorrect(string logHeader = "")
        {
            // With no correction tool configured, or none resolved by Init, correction counts as
            // success without changing the ROI.
            if (string.IsNullOrWhiteSpace(PositionCorrectionAlgorithmToolId) || PositionCorrectionAlgorithmTool == null)
            {
                return true;
            }

            var start = DateTime.Now;
            float[] mat = null;
            var positionCorrectionAlgorithmTool = PositionCorrectionAlgorithmTool;
            // The correction tool's IsNg is false both when it succeeded and when it has not
            // finished, so only an NG result blocks the matrix here.
            if (positionCorrectionAlgorithmTool != null && !positionCorrectionAlgorithmTool.IsNg)
            {
                mat = positionCorrectionAlgorithmTool.PositionCorrectionInfo.TransformMatrix;
                if (mat != null)
                {
                    // Subclasses override TransformRoi to move their regions; the base
                    // implementation does nothing.
                    TransformRoi(PositionCorrectionAlgorithmTool.PositionCorrectionInfo);
                }
            }
            var elapsed = (int)(DateTime.Now - start).TotalMilliseconds;
            if (elapsed > 0)
            {
                LoggerHelper.Debug($"{logHeader} PositionCorrection 耗时(ms): {elapsed}");
            }

            // Success means a transform matrix was found. An NG correction tool, or one with a
            // null matrix, makes the calling step fail.
            return mat != null;
        }

        /// <summary>
        /// 运行算法
        /// </summary>
        /// <param name="editMode">是否算法编辑模式</param>
        /// <returns></returns>
        public virtual OperationResult Run(bool editMode = false)
        {
            // The start time covers the whole Run, including waiting for dependencies, and feeds
            // both TimeElapsedBeforeRun and TimeElapsed.
            var start = DateTime.Now;
            // Log prefix built from the run sequence, the tool Id with a T prefix, and the
            // reference image code, e.g. "12_T305#REF ".
            var logHeader = $"{Sequence}_T{Id}#{DetectionReferenceImageCode} ";
            LoggerHelper.Debug(logHeader + "算法处理开始");

            // Outputs and the cancel flag are cleared so nothing from the previous run leaks into
            // this one.
            ResetOutputPropertyValues();
            IsCancelExecute = false;

            try
            {
                // A tool set never to execute returns success with IsCancelExecute set. The
                // finally block still runs, so its dependents are released and see it as
                // cancelled.
                if (ExecutionCondition.Type == ExecutionType.AlwaysNoExecution)
                {
                    IsCancelExecute = true;
                    var message = $"{logHeader}的执行条件为{ExecutionCondition.Type}，直接返回";
                    LoggerHelper.Info(message);
                    OperationResult = new OperationResult { Success = true, Message = message };
                    return OperationResult;
                }

                // In run mode the tool blocks until every dependency has set its
                // ProcessFinishedEvent. One task waits on each event, and WaitAll returns only
                // when all of them are signalled.
                if (!editMode && AlgorithmToolsToDependOn.Count > 0)
                {
                    LoggerHelper.Debug(logHeader + "开始等待依赖算法执行完成：[" + string.Join(",", AlgorithmToolsToDependOn.Select(it => "T" + it.Id).OrderBy(it => it)) + "]");
                    var waitFinishTasks = new List<Task>();
                    foreach (var algorithmTool in AlgorithmToolsToDependOn)
                    {
                        waitFinishTasks.Add(Task.Run(() =>
                        {
                            // A ManualResetEvent stays signalled after Set until Reset is called,
                            // so waiting on a tool that has already finished returns at once.
                            algorithmTool.ProcessFinishedEvent.WaitOne();
                            LoggerHelper.Debug(logHeader + "依赖的算法：T" + algorithmTool.Id + " 执行完成了");
                        }));
                    }
                    Task.WaitAll(waitFinishTasks.ToArray());
                    LoggerHelper.Debug(logHeader + "结束等待依赖算法执行完成");
                }

                // A non-empty message means a condition was not met or an upstream node was
                // missing; the tool then stops with a success result.
                if (!editMode && ExecutionCondition.Type == ExecutionType.ConditionalExecution)
                {
                    OperationResult = ConditionalExecution(logHeader);
                    if (!string.IsNullOrWhiteSpace(OperationResult.Message))
                    {
                        return OperationResult;
                    }
                }

                // The run-mode branch gives this tool a clone of the source tool's image, so later
                // steps here can dispose or replace it without touching the source tool's bitmap.
                if (SourceImageAlgorithmTool != null)
                {
                    if (!editMode)
                    {
                        SetImage(SourceImageAlgorithmTool.Image.Clone() as Bitmap);
                    }
                    else
                    {
                        // In edit mode the image flows the other way. A copy of this tool's image
                        // is handed to the source tool, that tool runs, and a copy of its result
                        // is taken back. Each tool then holds its own bitmap object.
                        SourceImageAlgorithmTool.SetImage(Image?.Clone() as Bitmap);
                        SourceImageAlgorithmTool.Run(editMode);
                        SetImage(SourceImageAlgorithmTool.Image?.Clone() as Bitmap);
                    }
                }

                // Subclass preparation runs after the image is in place and before position
                // correction.
                BeforeProcessRun();

                // The order is fixed: position correction moves the ROI first, then color pick-up
                // and preprocessing work inside that ROI.
                if (!PositionCorrect(logHeader))
                {
                    OperationResult = new OperationResult { Success = false, Message = "位置补正失败" };
                    return OperationResult;
                }

                // _image is passed by ref, so a successful pick-up leaves the color-picked bitmap
                // in the field used by preprocessing and DoRun.
                OperationResult = ProcessColorPickUp(ref _image, logHeader);
                if (!OperationResult.Success)
                {
                    return OperationResult;
                }

                OperationResult = Preprocess(logHeader);
                if (!OperationResult.Success)
                {
                    return OperationResult;
                }
                // TimeElapsedBeforeRun covers everything from the start of Run up to DoRun,
                // including any waiting for dependencies.
                var beforeRunStart = DateTime.Now;
                var timeElapsedBeforeRun = beforeRunStart - start;
                TimeElapsedBeforeRun = (int)timeElapsedBeforeRun.TotalMilliseconds;
                LoggerHelper.Debug($"{logHeader} Before DoRun 耗时(ms): {TimeElapsedBeforeRun}");
                OperationResult = DoRun(editMode);
                var elapsed = DateTime.Now - beforeRunStart;
                LoggerHelper.Debug($"{logHeader} DoRun耗时(ms): {elapsed.TotalMilliseconds:F0}");
                // Scaling runs only after DoRun has succeeded or failed normally; if DoRun throws,
                // the catch block skips it.
                TransformResult2Physical();
                return OperationResult;
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result with its message, so Run itself never
                // throws it to the caller.
                OperationResult = new OperationResult { Success = false, Message = ex.Message };
                return OperationResult;
            }
            finally
            {
                // IsFinished must be set before IsNg is read below, because IsNg returns false for
                // unfinished tools.
                IsFinished = true;
                if (!OperationResult.Success)
                {
                    LoggerHelper.Debug(logHeader + "算法处理出错：" + OperationResult.Message);
                }

                TimeElapsed = (int)(DateTime.Now - start).TotalMilliseconds;

                // Statistics count every Run that reaches this point, including skipped or failed
                // ones. Skipped tools count as not NG and failed ones as NG.
                YieldStatistics.Increment(IsNg);

                // Results are published as Lua variables here; the ConditionalExecution of
                // dependent tools reads them.
                EVSDataMgr.SetAlgorithmToolLuaVariable(this, editMode);
                AlgorithmToolRuntimeUtility.Instance.Record(this);

                try
                {
                    // Set is wrapped so that a failure here is only logged and cannot stop the
                    // image update and notification below.
                    ProcessFinishedEvent.Set();
                }
                catch (Exception setException)
                {
                    LoggerHelper.Error("ProcessFinishedEvent.Set()出错：" + setException.Message, setException);
                }

                OnProcessedImageUpdated();
                EventNotificationCenter.Publish(new AlgorithmToolEventNotificationData(Sequence, this, AlgorithmToolEventNotificationType.AlgorithmToolRunFinished));
                LoggerHelper.Info($"{logHeader}算法处理结束，NG：{IsNg}，耗时(ms): {TimeElapsed}");
            }
        }

        /// <summary>
        /// Checks the conditions in order and stops at the first one that produces a message, so
        /// every condition must pass for the tool to run. The result is always success; only its
        /// message tells the caller to stop.
        /// </summary>
        private OperationResult ConditionalExecution(string logHeader)
        {
            var message = string.Empty;
            foreach (var condition in ExecutionCondition.Conditions)
            {
                // Nodes are looked up by "T" plus the condition's tool Id and this run's Sequence,
                // so only values from the same run are compared.
                var isCancelExecuteLuaNode = EVSDataMgr.GetLuaNode($"T{condition.AlgorithmToolId}.IsCancelExecute", Sequence.ToString());
                var isOkLuaNode = EVSDataMgr.GetLuaNode($"T{condition.AlgorithmToolId}.NG", Sequence.ToString());
                // A missing NG node stops execution with a message but leaves IsCancelExecute
                // false.
                if (isOkLuaNode?.Value == null)
                {
                    message = $"{logHeader}不满足执行条件({condition.AlgorithmToolId}.OK=={condition.ExecuteIfOk})，NodeId:{condition.AlgorithmToolId}不存在";
                }
                else
                {
                    var isCancelExecute = isCancelExecuteLuaNode.Value.ParseBool();
                    // The value comes from the NG node, so ok is true when the upstream tool was
                    // NG. Example: ExecuteIfOk true and upstream NG true gives equality, so the
                    // tool is skipped; with upstream NG false it runs.
                    var ok = isOkLuaNode.Value.ParseBool();
                    // A cancelled upstream tool also cancels this one, whatever ExecuteIfOk says.
                    if (isCancelExecute || (condition.ExecuteIfOk == ok))
                    {
                        IsCancelExecute = true;
                        message = $"{logHeader}不满足执行条件({condition.AlgorithmToolId}.OK=={condition.ExecuteIfOk})，直接返回";
                    }
                }

                if (!string.IsNullOrWhiteSpace(message))
                {
                    LoggerHelper.Info(message);
                    break;
                }
            }
            return new OperationResult { Success = true, Message = message };
        }

        /// <summary>
        /// Runs the preprocessor chain on the current image. With an empty chain it returns success
        /// and leaves the image unchanged.
        /// </summary>
        private OperationResult Preprocess(string logHeader)
        {
            if (Preprocessors.GetPreprocessors().Any())
            {
                var start = DateTime.Now;
                DetectionRegion searchRoiRegion = null;
                // Canvas tools limit preprocessing to their search ROI; other tools pass null. A
                // missing ROI is not rejected here, unlike in ProcessColorPickUp.
                if (this is AbstractAlgorithmCanvasTool algorithmCanvasTool)
                {
                    searchRoiRegion = algorithmCanvasTool.GetSearchRoiRegion();
                }

                // The reference image's bitmap is passed when one is resolved, otherwise null.
                var preprocessResult = Preprocessors.Run(Image, DetectionReferenceImage?.BitmapImage, searchRoiRegion);
                var elapsed = (int)(DateTime.Now - start).TotalMilliseconds;
                if (elapsed > 0)
                {
                    LoggerHelper.Debug($"{logHeader} Preprocess 耗时(ms): {elapsed}");
                }
                if (!preprocessResult.Success)
                {
                    return preprocessResult;
                }

                // SetImage takes the chain's output and disposes the previous bitmap unless it is
                // the same object. A null Data clears Image.
                SetImage(preprocessResult.Data as Bitmap);
            }
            return new OperationResult<Bitmap> { Success = true };
        }

        /// <summary>
        /// 重置输出属性值
        /// </summary>
        public virtual void ResetOutputPropertyValues()
        {
            // Each output value is reset in place; the collection and its keys stay the same.
            foreach (var outputPropertyValue in OutputProperties.Values)
            {
                outputPropertyValue.Reset();
            }
        }

        /// <summary>
        /// 把像素数值转化为实际数值
        /// </summary>
        protected void TransformResult2Physical()
        {
            // A scale of exactly 1 would change nothing, so the loop is skipped.
            if (Math.Abs(LengthPerPixel - 1) < double.Epsilon)
            {
                return;
            }

            foreach (var outputPropertyValue in OutputProperties.Values)
            {
                // Only outputs declared as PhysicalUnitOutputProperty are scaled. Example: 120
                // pixels with LengthPerPixel 0.05 becomes 6.0.
                if (outputPropertyValue.Property is PhysicalUnitOutputProperty)
                {
                    // The stored value is converted to double before multiplying, so these outputs
                    // must hold numeric values.
                    outputPropertyValue.Value = Convert.ToDouble(outputPropertyValue.Value) * LengthPerPixel;
                }
            }
        }

        /// <summary>
        /// 算法执行前的准备，如获取检验时所需要的一些信息等
        /// </summary>
        protected virtual void BeforeProcessRun()
        {
        }
        #endregion

        #region Init
        /// <summary>
        /// Wires the tool for use. Edit mode hooks property change handling and refreshes
        /// properties and visibility; both modes resolve related tools from the given list by their
        /// stored Ids.
        /// </summary>
        public virtual void Init(IEnumerable<IAlgorithmTool> algorithmTools, bool editMode = true)
        {
            if (editMode)
            {
                foreach (var inputPropertyValue in InputProperties.Values)
                {
                    // Removing the handler before adding it keeps repeated Init calls from
                    // subscribing the same handler twice.
                    inputPropertyValue.ValueChanged -= PropertyValue_ValueChanged;
                    inputPropertyValue.ValueChanged += PropertyValue_ValueChanged;
                }

                // Forwards the chain's PreprocessedImageUpdated as this tool's own event.
                Preprocessors.PreprocessedImageUpdated += (sender, args) => { OnPreprocessedImageUpdated(); };


                // Runs again so that properties loaded from storage are matched to the current
                // subclass definitions.
                InitPropertyValues();

                InitPropertyVisibilities();
            }

            if (algorithmTools != null && algorithmTools.Count() > 0)
            {
                // An unmatched Id resolves to null. For the typed references, a match of the wrong
                // type also becomes null through the as cast.
                SourceImageAlgorithmTool = algorithmTools.FirstOrDefault(x => x.Id == SourceImageAlgorithmToolId);
                PositionCorrectionAlgorithmTool = algorithmTools.FirstOrDefault(x => x.Id == PositionCorrectionAlgorithmToolId) as AbstractPositionCorrectionAlgorithmTool;
                CoordinateSystemAlgorithmTool = algorithmTools.FirstOrDefault(x => x.Id == CoordinateSystemAlgorithmToolId) as AbstractCoordinateSystemAlgorithmTool;
                DatumPlaneAlgorithmTool = algorithmTools.FirstOrDefault(x => x.Id == DatumPlaneAlgorithmToolId) as AbstractDatumPlaneAlgorithmTool;
            }

        }

        /// <summary>
        /// 初始化属性之间的显示依赖关系
        /// </summary>
        public void InitPropertyVisibilities()
        {
            // Each property's visibility is computed once from the current values of the
            // properties it depends on.
            foreach (var propertyValue in InputProperties.Values)
            {
                foreach (var visibilityDependency in propertyValue.Property.VisibilityDependencies)
                {
                    // Dependencies on codes missing from the collection are skipped, so a removed
                    // property cannot raise a KeyNotFoundException.
                    if (InputProperties.ContainsKey(visibilityDependency.Code))//检查算法参数编辑界面上是否有此项编辑项
                    {
                        propertyValue.UpdateVisibility(InputProperties[visibilityDependency.Code], InputProperties);
                    }
                }
            }
        }
        #endregion

        #region 前补正问题的，相关坐标转化
        /// <summary>
        /// Base implementation does nothing; tools with regions override it to apply the correction
        /// to their ROI. PositionCorrect calls it with a non-null matrix.
        /// </summary>
        public virtual void TransformRoi(PositionCorrectionInfo positionCorrectionInfo) { }
        /// <summary>
        /// 根据前补正的结果，对指定的坐标点进行补正
        /// </summary>
        /// <param name="point">需要补正的点</param>
        /// <returns></returns>
        public PointF Transform(PointF point)
        {
            // Without a correction tool the point is returned unchanged.
            if (PositionCorrectionAlgorithmTool != null)
            {
                var x = point.X;
                var y = point.Y;
                // The native transform changes x and y in place using the correction tool's
                // current matrix.
                EVSArithmCaller.PositionCorrection.transform(PositionCorrectionAlgorithmTool.PositionCorrectionInfo.TransformMatrix, ref x, ref y);
                return new PointF(x, y);
            }
            return point;
        }
        #endregion

        #region Dispose 主要 Dispose属性更变事件
        /// <summary>
        /// Detaches the value-changed handlers attached by Init, releases the images and closes the
        /// completion event.
        /// </summary>
        public void Dispose()
        {
            foreach (var inputPropertyValue in InputProperties.Values)
            {
                inputPropertyValue.ValueChanged -= PropertyValue_ValueChanged;
            }

            // Images are released before the event is disposed; DisposeImage logs its own errors
            // instead of throwing.
            DisposeImage();
            ProcessFinishedEvent?.Dispose();
        }
        /// <summary>
        /// Disposes the chain's preprocessed image and both owned images, then clears the
        /// references. Exceptions are logged and swallowed.
        /// </summary>
        public virtual void DisposeImage()
        {
            try
            {
                PreprocessedImage?.Dispose();

                //抓图算法和AOI算法都存了图（AOI是设置SearchRoi时），其他算法是在运行时。这部分不准确，没有按照运行前和运行后的思路考虑
                Image?.Dispose();
                // Assigning null through the setter leaves the field empty, so later calls see no
                // image.
                Image = null;
                Image3D?.Dispose();
                Image3D = null;
            }
            catch (Exception ex)
            {
                // Logged with the tool Id so that the failing tool can be found.
                LoggerHelper.Error("T" + Id + " DisposeImages Error",ex);
            }
        }
        #endregion

        #region InputPropertyValueChanged 属性相关事件

        /// <summary>
        /// Hook for subclasses, called before visibility is updated whenever an input value changes
        /// in edit mode.
        /// </summary>
        protected virtual void OnInputPropertyValueChanged(PropertyValue e)
        {
        }

        #endregion
        /// <summary>
        /// Raised when the preprocessor chain reports a new processed image, after Init has
        /// connected the chain in edit mode.
        /// </summary>
        protected virtual void OnPreprocessedImageUpdated()
        {
            PreprocessedImageUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised at the end of every Run, including skipped and failed runs.
        /// </summary>
        protected virtual void OnProcessedImageUpdated()
        {
            ProcessedImageUpdated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised only after a successful color pick-up has replaced the image.
        /// </summary>
        protected virtual void OnImagePickedColorUpdated()
        {
            ImagePickedColorUpdated?.Invoke(this, EventArgs.Empty);
        }

        #region Clone
        /// <summary>
        ///  为 考虑到设计整合时总结的序列化和反序列化问题，因此 使用序列化和反序列化的解决方案
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // The copy is made by serialization, so it shares no objects with the original apart
            // from what is assigned afterwards.
            var dest = JsonSerializeExtensions.SerializingClone(this);
            // The thumbnail is copied by reference, so both tools hold the same image object.
            dest.ThumbIcon = ThumbIcon;//Json反序列化类ThumbIcon的时候报错，需单独赋值
            // The copy keeps only the success flag of the last result, not its message.
            dest.OperationResult = new OperationResult { Success = OperationResult.Success };
            // Output values are cleared so the copy starts without this tool's run results.
            dest.ResetOutputPropertyValues();
            return dest;
        }
        #endregion
        /// <summary>
        /// Adds a condition on another tool and makes that tool a dependency, so that Run waits for
        /// it before reading its Lua nodes. A null tool or one without an Id is ignored.
        /// </summary>
        public void AddExecutionCondition(IAlgorithmTool tool, bool executeIfOk)
        {
            if (string.IsNullOrEmpty(tool?.Id))
            {
                return;
            }

            // Conditions are appended without a duplicate check; adding the same tool twice makes
            // it be checked twice.
            ExecutionCondition.Conditions.Add(new AlgorithmToolDependentItem
            {
                AlgorithmToolId = tool.Id,
                ExecuteIfOk = executeIfOk
            });

            // The dependency lists are kept free of duplicates, so each tool is waited on once.
            if (!AlgorithmToolsToDependOn.Contains(tool))
            {
                AlgorithmToolsToDependOn.Add(tool);
            }

            if (!Ids4AlgorithmToolsToDependOn.Contains(tool.Id))
            {
                Ids4AlgorithmToolsToDependOn.Add(tool.Id);
            }
        }

        #region ColorPickUpProcessStateEnum
        /// <summary>
        /// Applies color pick-up inside the bounding box of the region: the sub-image is cut out,
        /// processed by the selected type, and written back into the full image at the same offset.
        /// Example: a box at (10, 20) with size 100 × 50 gives a 100 × 50 sub-image, which is
        /// pasted back at (10, 20).
        /// </summary>
        public static OperationResult<Bitmap> ColorPickUp(Bitmap image, IColorPickUpInfo colorPickUpInfo, DetectionRegion detectionRegion)
        {
            //必须是8位及以上的彩色图，colorPickUpInfo不能为空
            if (!image.Is24Bitmap() || colorPickUpInfo == null)
            {
                // Only 24-bit images are accepted here, so an 8-bit image allowed by SetImage
                // fails at this step.
                return new OperationResult<Bitmap> { Success = false, Message = "图像不是彩色图像或缺少相关参数", Data = null };
            }

            // The selected color is passed to the native routines as separate R, G and B
            // components.
            var red = colorPickUpInfo.PickUpPointRGB.R;
            var green = colorPickUpInfo.PickUpPointRGB.G;
            var blue = colorPickUpInfo.PickUpPointRGB.B;

            Bitmap imageToProcess = null;//用于算法处理的大图像
            Bitmap binary = null;//彩色二值化、彩色浓度、灰度算法处理后的图像
            try
            {
                // Fractional box coordinates are truncated to whole pixels in the calls below.
                var regionRectangle = detectionRegion.Region.BoundingBox;

                // getSub puts the cropped region into imageToProcess; it is disposed in the
                // finally block.
                if (!EVSArithmCaller.EVSArithm.Instance.getSub(image, (int)regionRectangle.X, (int)regionRectangle.Y, (int)regionRectangle.Width, (int)regionRectangle.Height, ref imageToProcess))
                {
                    return new OperationResult<Bitmap> { Success = false, Message = "颜色抽取前子图获取失败" };
                }

                // ProcessType is compared with the enum values. Any other value, including 无,
                // leaves binary null and so fails below.
                switch (colorPickUpInfo.ProcessType)//颜色抽取算法类型
                {
                    case (int)ColorPickUpProcessTypeStateEnum.彩色二值化:
                        // The same Sensitivity value is passed for all three tolerance arguments.
                        EVSArithmCaller.EVSArithm.Instance.DIB2MonoWidthSelectCr_HSV(imageToProcess, ref binary, red, green, blue, colorPickUpInfo.Sensitivity, colorPickUpInfo.Sensitivity, colorPickUpInfo.Sensitivity);
                        break;
                    case (int)ColorPickUpProcessTypeStateEnum.彩色浓度:
                        EVSArithmCaller.EVSArithm.Instance.DIB2GrayWidthSelectCr_HSV(imageToProcess, ref binary, red, green, blue);
                        break;
                    case (int)ColorPickUpProcessTypeStateEnum.灰度:
                        // The gray case converts a clone, so imageToProcess and binary are
                        // separate objects and both can be disposed.
                        binary = (Bitmap)imageToProcess.Clone();
                        if (!EVSArithmCaller.EVSArithm.Instance.DIB2Gray(ref binary))
                        {
                            // A failed conversion drops the clone reference, and the check below
                            // then reports the failure.
                            binary = null;
                        }
                        break;
                }

                if (binary == null)
                {
                    // The message includes the native library's last error text.
                    return new OperationResult<Bitmap> { Success = false, Message = $"颜色抽取失败:{EVSArithmCaller.EVSArithm.LastError}!", Data = null };
                }

                // setSub writes the processed sub-image back into image at the box origin.
                if (!EVSArithmCaller.EVSArithm.Instance.setSub(ref image, binary, (int)regionRectangle.X, (int)regionRectangle.Y))
                {
                    return new OperationResult<Bitmap> { Success = false, Message = "预处理后设置子图失败", Data = null };
                }

                // Data is the full image passed in, after the write-back, not the cropped result.
                return new OperationResult<Bitmap> { Success = true, Message = "抽取完成!", Data = image };
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null region, becomes a failed result instead
                // of being thrown.
                return new OperationResult<Bitmap> { Success = false, Message = $"颜色抽取出错,位置异常:{ex.Message}", Data = null };
            }
            finally
            {
                // The temporary bitmaps are always disposed, because their content has already
                // been copied into image on success.
                imageToProcess?.Dispose();
                binary?.Dispose();
            }
        }
        #endregion

    }
}
