/*
 * Holds an ordered list of image preprocessors and runs them over the part of a bitmap covered by
 * a detection region. Run crops that region into a sub-image, feeds it through each active
 * preprocessor in list order, pastes the result back into the source bitmap, keeps a clone as
 * ProcessedImage and raises PreprocessedImageUpdated. The shorter Run overload uses the chain's
 * own list; the longer one takes any list.
 */
using EVSArithmCaller;
using SysaLix.EVSCore.Common;
using SysaLix.EVSCore.GraspRoi;
using SysaLix.EVSCore.Preprocessor;
using SysaLix.Log;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SysaLix.EVSCore.AlgorithmTools
{
    /// <summary>
    /// 预处理链
    /// 包含待预处理图像和预处理的算法工具。
    /// 提供预处理图像的方法。
    /// </summary>
    public class PreprocessorChain
    {
        /// <summary>
        /// 预处理结果
        /// </summary>
        private Bitmap _processedImage;

        /// <summary>
        /// Kept non-null, because the Processors setter swaps a null value for an empty list, so
        /// Run can iterate it without a check.
        /// </summary>
        private List<IPreprocessor> _Preprocessors = new List<IPreprocessor>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public PreprocessorChain()
        {
        }

        /// <summary>
        /// 获取预处理器
        /// </summary>
        /// <returns></returns>
        public IReadOnlyList<IPreprocessor> GetPreprocessors()
        {
            return _Preprocessors;
        }

        /// <summary>
        /// 预处理器列表
        /// </summary>
        public List<IPreprocessor> Processors
        {
            get => _Preprocessors;
            set => _Preprocessors = value ?? new List<IPreprocessor>();
        }

        /// <summary>
        /// 预处理后的图像
        /// </summary>
        [JsonIgnore]
        public Bitmap ProcessedImage
        {
            get => _processedImage;
            private set
            {
                if (_processedImage == value) return;

                // The chain owns the previous processed image and disposes it on replacement, so a
                // bitmap read earlier from ProcessedImage must not be used afterwards; assigning
                // the same bitmap again is ignored so it is not disposed.
                _processedImage?.Dispose();
                _processedImage = value;
            }
        }

        /// <summary>
        /// 预处理图像更新事件
        /// </summary>
        public event EventHandler PreprocessedImageUpdated;

        /// <summary>
        /// 添加预处理器到队尾
        /// </summary>
        /// <param name="PreprocessorList"></param>
        public void AddPreprocessors(List<IPreprocessor> PreprocessorList)
        {
            _Preprocessors.AddRange(PreprocessorList);
        }

        /// <summary>
        /// 清除所有预处理器
        /// </summary>
        public void Clear()
        {
            _Preprocessors.Clear();
        }

        /// <summary>
        /// 运行预处理算法链上的算法范围
        /// </summary>
        /// <returns>返回到链上当前算法的运行结果</returns>
        public OperationResult<Bitmap> Run(Bitmap image, IList<IPreprocessor> Preprocessors, Bitmap referenceImage, DetectionRegion detectionRegion)
        {
            if (detectionRegion == null)
            {
                // Without a region the whole image is used: a 640×480 image gets centre (320, 240)
                // and size 640×480.
                detectionRegion = new DetectionRegion()
                {
                    Region = new SetRectRoi()
                    {
                        Location = new PointF(image.Width / 2.0f, image.Height / 2.0f),
                        Width = image.Width,
                        Height = image.Height,
                    }
                };
            }

            Bitmap subImage = null;
            try
            {
                var boundingBox = detectionRegion.Region.BoundingBox;
                // The bounding box is truncated to whole pixels before cropping; every
                // preprocessor sees only this sub-image.
                if (!EVSArithm.Instance.getSub(image, (int)boundingBox.X, (int)boundingBox.Y, (int)boundingBox.Width, (int)boundingBox.Height, ref subImage))
                {
                    var err = new OperationResult<Bitmap>
                    {
                        Success = false,
                        Message = "预处理前子图获取失败"
                    };
                    return err;
                }
                OperationResult<Bitmap> result = null;

                // Each preprocessor receives the previous one's output, so order matters; inactive
                // ones are passed over.
                foreach (var preprocessor in Preprocessors)
                {
                    //如果处理器状态处于停用则跳过处理器直接到下一个处理器
                    if (!preprocessor.IsActive) continue;

                    //判断是否为基于基准图的预处理器, 如果是则为预处理器设置基准图
                    if (preprocessor is IReferenceBasedPreprocessor referenceBasedPreprocessor)
                    {
                        // Assigned on every run, even when the reference image is null.
                        referenceBasedPreprocessor.ReferenceImage = referenceImage;
                    }

                    DateTime dateTime1 = DateTime.Now;
                    result = preprocessor.Run(subImage, detectionRegion);
                    DateTime dateTime2 = DateTime.Now;
                    LoggerHelper.Debug(string.Format("预处理算法({0})耗时(ms): {1:F0}", preprocessor.Name, (dateTime2 - dateTime1).TotalMilliseconds));
                    // The first failing preprocessor stops the chain and its result is returned as
                    // is; nothing is written back.
                    if (!result.Success) return result;

                    // A preprocessor may return the bitmap it was given; only a new one causes the
                    // old sub-image to be disposed.
                    if (subImage != result.Data)
                    {
                        subImage?.Dispose();
                        subImage = result.Data;
                    }
                }

                // Pasted back at the same truncated offset; image is passed by ref, so it may
                // refer to another bitmap afterwards.
                if (!EVSArithm.Instance.setSub(ref image, subImage, (int)boundingBox.X, (int)boundingBox.Y))
                {
                    var err = new OperationResult<Bitmap>
                    {
                        Success = false,
                        Message = "预处理后设置子图失败"
                    };
                    return err;
                }
                //处理后给预处理图像赋值
                ProcessedImage = image.Clone() as Bitmap;
                // ProcessedImage holds a clone, so chain and caller own separate bitmaps; the
                // event fires only after it is set.
                OnPreprocessedImageUpdated();

                return new OperationResult<Bitmap> { Success = true, Data = image };
            }
            catch (Exception e)
            {
                LoggerHelper.Error("预处理出错", e);
                return new OperationResult<Bitmap> { Success = false, Message = e.Message };
            }
            finally
            {
                // The last sub-image is disposed on every exit path, including early returns.
                subImage?.Dispose();
            }
        }

        /// <summary>
        /// 运行预处理算法链上的算法范围
        /// </summary>
        /// <returns>返回到链上当前算法的运行结果</returns>
        public OperationResult<Bitmap> Run(Bitmap image, Bitmap referenceImage, DetectionRegion detectionRegion)
        {
            return Run(image, _Preprocessors, referenceImage, detectionRegion);
        }

        /// <summary>
        /// 预处理图像更新事件触发
        /// </summary>
        protected virtual void OnPreprocessedImageUpdated()
        {
            PreprocessedImageUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
