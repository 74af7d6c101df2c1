#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore.ZoomLens
 * 文 件 名:AbstractZoomLens
 * 创建时间:2021/2/4 18:02:45
 *
*/
#endregion

#region 引用

using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

#endregion

namespace SysaLix.EVSCore.ZoomLens
{
    /// <summary>
    /// 变焦镜头外设抽象类
    /// </summary>
    public abstract class AbstractZoomLens : CPeripheral, IZoomLens
    {
        /// <summary>
        /// This is kept as the opposite of _initialized after each Init or Uninit call. Each method
        /// checks its own flag, so repeated calls do not run DoInit or DoUninit again.
        /// </summary>
        private bool _uninitialized = true;

        /// <summary>
        /// 设置配件集合
        /// </summary>
        protected ZoomLensSetting Setting { get; set; }= new ZoomLensSetting();

        /// <summary>
        /// 变焦镜头最小行程
        /// </summary>
        protected int _minLength;

        /// <summary>
        /// 变焦镜头最大行程
        /// </summary>
        protected int _maxLength;

        private bool _initialized;

        /// <summary>
        /// 行程粗调
        /// </summary>
        protected int CoarseTurningStep => _maxLength <= 0 ? 0 : (_maxLength / 20);

        /// <summary>
        /// 行程细调
        /// </summary>
        protected int FineTurningStep => _maxLength <= 0 ? 0 : (CoarseTurningStep / 10);

        public string LastError
        {
            get;

            protected set;
        }

        /// <summary>
        /// 镜头最小行程
        /// </summary>
        public int MinLength => _minLength;

        /// <summary>
        /// 镜头最大行程
        /// </summary>
        public int MaxLength => _maxLength;

        /// <summary>
        ///  是否初始化
        /// </summary>
        public bool Initialized => _initialized;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // DoInit runs only while the lens is not initialized. A failed attempt leaves the flag
            // false, so the next call retries it.
            if (!_initialized) _initialized = DoInit();

            // This keeps the two flags consistent, so that Uninit after a successful Init actually
            // calls DoUninit.
            _uninitialized = !_initialized;

            return _initialized;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public abstract bool DoInit();

        /// <summary>
        /// 取消初始化
        /// </summary>
        /// <returns></returns>
        public bool Uninit()
        {
            // DoUninit runs only when the lens is currently initialized. A failure leaves the lens
            // counted as initialized.
            if (!_uninitialized) _uninitialized = DoUninit();

            // This mirrors the uninit result, so a later Init will call DoInit again.
            _initialized = !_uninitialized;

            return _uninitialized;
        }

        /// <summary>
        /// 取消初始化
        /// </summary>
        /// <returns></returns>
        public abstract bool DoUninit();

        /// <summary>
        /// 判断是否在移动
        /// </summary>
        /// <returns></returns>
        public abstract int IsMoving();

        /// <summary>
        /// 获取当前行程
        /// </summary>
        /// <returns></returns>
        public abstract int GetPosition();

        /// <summary>
        /// 归零
        /// </summary>
        /// <returns>成功返回true，失败返回false</returns>
        public abstract bool GoHome(bool asyncMode = false);

        /// <summary>
        /// 异步GoHome
        /// </summary>
        /// <returns></returns>
        public bool GoHomeAsync()
        {
            // This only forwards with asyncMode set to true. Whether the call returns before the
            // motion ends depends on the derived GoHome.
            return GoHome(true);
        }

        /// <summary>
        /// 定位到指定行程
        /// </summary>
        /// <param name="value">行程脉冲数值</param>
        /// <returns></returns>
        public abstract bool GoTo(int value, bool asyncMode = false);

        /// <summary>
        /// 异步方式Goto
        /// </summary>
        /// <param name="value">指定行程</param>
        /// <returns></returns>
        public bool GoToAsync(int value)
        {
            return GoTo(value, true);
        }

        /// <summary>
        /// 正行程方向移动
        /// </summary>
        /// <param name="coarseTurning"></param>
        /// <returns></returns>
        public bool AdjustPositive(bool coarseTurning, bool asyncMode = false)
        {
            return Adjust(true, coarseTurning, asyncMode);
        }

        /// <summary>
        /// 异步方式-正行程方向移动
        /// </summary>
        /// <param name="coarseTurning"></param>
        /// <returns></returns>
        public bool AdjustPositiveAsync(bool coarseTurning)
        {
            return Adjust(true, coarseTurning, true);
        }

        /// <summary>
        /// 逆行程方向移动
        /// </summary>
        /// <param name="coarseTurning"></param>
        /// <returns></returns>
        public bool AdjustNegative(bool coarseTurning, bool asyncMode = false)
        {
            return Adjust(false, coarseTurning, asyncMode);
        }

        /// <summary>
        /// 异步方式-逆行程方向移动
        /// </summary>
        /// <param name="coarseTurning"></param>
        /// <returns></returns>
        public bool AdjustNegativeAsync(bool coarseTurning)
        {
            return Adjust(false, coarseTurning, true);
        }

        /// <summary>
        /// 调整镜头（增加、减少）
        /// </summary>
        /// <param name="positive">是否对行程正方向调整</param>
        /// <param name="coarseTuning">是否为粗调</param>
        /// <returns></returns>
        public abstract bool Adjust(bool positive, bool coarseTuning,bool asyncMode=false);

        /// <summary>
        /// 异步方式 -调整镜头（增加、减少）
        /// </summary>
        /// <param name="positive">是否增加</param>
        /// <param name="coarseTuning">是否为粗调</param>
        /// <returns></returns>
        public bool AdjustAsync(bool positive, bool coarseTuning)
        {
            return Adjust(positive, coarseTuning, true);
        }

        /// <summary>
        /// 外设配件参数配置
        /// </summary>
        /// <param name="setting"></param>
        public void Config(ZoomLensSetting setting)
        {
            if (setting == null)
            {
                return;
            }

            // A serialized copy is stored, so later changes to the caller's object do not reach
            // this lens. A null setting is ignored and the current setting is kept.
            Setting = setting.SerializingClone();
        }

        /// <summary>
        /// The base class holds no resources. Derived lenses override this to release their port or
        /// device.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
