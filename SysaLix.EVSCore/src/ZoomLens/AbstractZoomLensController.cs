#region 文件说明
/*
 * 命名空间:SysaLix.EVSCore.ZoomLens
 * 文 件 名:AbstractZoomLensController
 * 创建时间:2021/4/9 10:16:28
 *
*/
#endregion

#region 引用

using SysaLix.EVSCore.Peripheral;
using SysaLix.Log;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace SysaLix.EVSCore.ZoomLens
{
    /// <summary>
    /// 变焦镜头控制器抽象类
    /// </summary>
    public abstract class AbstractZoomLensController : AbstractPeripheralController<IZoomLens>, IZoomLensController
    {
        /// <summary>
        /// 获取所有连接上的变焦镜头
        /// </summary>
        /// <returns></returns>
        public virtual IZoomLens[] GetConnectedZoomLens()
        {
            // Returns an empty array by default; derived controllers can override it to report
            // their lenses.
            return new IZoomLens[0];
        }

        /// <summary>
        /// 释放所有连接上的变焦镜头
        /// </summary>
        public virtual void DisposeConnectedZoomLens()
        {
            // Delegates to Dispose, which releases and clears every registered lens.
            this.Dispose();
        }

        public void Dispose()
        {
            // Returning early when the collection is empty means a second call does nothing, since
            // the collection is cleared at the end.
            if (this.Peripherals.Count == 0)
            {
                return;
            }

            LoggerHelper.Debug($"{this.Model} 变焦镜头控制器资源释放,{string.Join("；", this.Peripherals.Keys.ToArray())} ");

            foreach (KeyValuePair<string, IZoomLens> pair in this.Peripherals)
            {
                IDisposable disposable = pair.Value;

                // Each lens is disposed through IDisposable, then all lenses are removed from
                // Peripherals, so the controller holds none afterwards; a null entry is skipped by
                // the null-conditional call.
                disposable?.Dispose();
            }

            this.Peripherals.Clear();
        }
    }
}
