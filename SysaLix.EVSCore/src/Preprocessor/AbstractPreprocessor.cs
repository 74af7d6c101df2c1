/*
 * Base class for image preprocessing steps. The constructor copies Code, Name, Description and
 * CategoryCode from the PreprocessorAttribute metadata of the concrete runtime type. It gives each
 * instance a new Guid Id and seeds InputProperties with the default value of every property the
 * subclass declares through GetInputProperties. Image work happens in Run, which a concrete
 * preprocessor overrides, and Clone returns a copy produced by SerializingClone.
 */
using SysaLix.PluginCore.Plugin;
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.Common.Property;
using System;
using System.Drawing;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Preprocessor
{
    /// <summary>
    /// 预处理抽象图像处理类
    /// </summary>
    public abstract class AbstractPreprocessor : IPreprocessor
    {
        /// <summary>
        /// 初始化预处理抽象类
        /// </summary>
        public AbstractPreprocessor()
        {
            // GetType() returns the concrete subclass, so the metadata read here belongs to the
            // derived preprocessor, not to this abstract class.
            var info = PreprocessorAttribute.GetInfo(GetType());
            CategoryCode = info.CategoryCode;
            Code = info.Code;
            Name = info.Name;
            Description = info.Description;
            Id = Guid.NewGuid().ToString();
            InputProperties = new PropertyValueCollection();
            // GetInputProperties is the subclass override, called from the base constructor, so it
            // runs before the derived constructor body and must not rely on state set there. Each
            // property is stored under its Code with its DefaultValue as the starting Value.
            foreach (var item in GetInputProperties())
            {
                InputProperties.Add(item.Code, new PropertyValue
                {
                    Property = item,
                    Value = item.DefaultValue
                });
            }
        }

        /// <summary>
        /// 获取预处理流程的输入属性清单
        /// </summary>
        /// <returns>返回输入属性集合</returns>
        public abstract InputProperty[] GetInputProperties();

        /// <summary>
        /// 预处理流程Id标识
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 预处理流程类型
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 预处理流程名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 预处理流程描述信息
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 预处理分组编码
        /// </summary>
        public string CategoryCode { get; set; }

        /// <summary>
        /// 是否激活（插件是否启用）
        /// </summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// 流程或识别属性清单集合
        /// </summary>
        public PropertyValueCollection InputProperties { get; set; }

        /// <summary>
        /// 运行预处理流程对Image实例图像预处理
        /// </summary>
        /// <param name="image">图像实例</param>
        /// <param name="detectionRegion">执行预处理的检测区域</param>
        /// <returns>返回Bitmap实例</returns>
        /// <exception cref="NotImplementedException"></exception>
        public virtual OperationResult<Bitmap> Run(Bitmap image, DetectionRegion detectionRegion = null)
        {
            // The base class does no image processing, so any preprocessor that gets executed must
            // override Run or the call throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// 克隆副本
        /// </summary>
        /// <returns>返回克隆体对象</returns>
        public IPreprocessor Clone()
        {
            return this.SerializingClone();
        }
    }
}
