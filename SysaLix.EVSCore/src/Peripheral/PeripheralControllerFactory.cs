/*
 * Two factories that collect every controller of a type registered in the plugin container, index
 * them by Model.Id in a sorted dictionary, and then look controllers up by that id and list brands
 * and models. Init must run before any lookup; until then every list is empty and GetController
 * returns default. The two-type factory also skips controllers without drivers, initializes the
 * rest, and can fetch a peripheral through its controller.
 */
using SysaLix.PluginCore.Plugin;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    ///  控制器工厂类
    /// </summary>
    /// <typeparam name="T">控制器类型</typeparam>
    public class PeripheralControllerFactory<T> :
        IPeripheralControllerFactory<T>,
        IInitiable
        where T : IPeripheralController
    {
        readonly SortedDictionary<string,T> _controllers=new SortedDictionary<string,T>();

        public bool Init()
        {
            // Resolves the controllers from the default plugin container; unlike the two-type
            // factory, this Init does not call the controllers' own Init.
            var controllers = PluginCore.Container.Default.ResolveAll<T>();
            foreach (var c in controllers)
            {
                // The first controller resolved for a given Model.Id wins, and later ones with the
                // same id are dropped without a log; with PeripheralModel, a blank brand and model
                // give the empty-string key.
                if (!_controllers.ContainsKey(c.Model.Id))
                {
                    _controllers.Add(c.Model.Id, c);
                }
            }

            return true;
        }

        /// <summary>
        /// Calls each controller's Uninit synchronously, in key order.
        /// </summary>
        public void Uninit()
        {
            foreach (var controller in _controllers.Values)
            {
                controller.Uninit();
            }
        }

        /// <summary>
        /// 支持的品牌
        /// </summary>
        /// <returns>返回支持的品牌列表。</returns>
        public string[] SupportedBrands
            => _controllers.Values.Select(c => c.Model.Brand).Distinct().ToArray();

        /// <summary>
        /// 支持的品牌机型
        /// </summary>
        /// <returns>返回支持的品牌机型列表。格式：Brand-Model </returns>
        public string[] SupportedBrandModels => _controllers.Keys.ToArray();


        /// <summary>
        /// 根据品牌机型获取控制器
        /// </summary>
        /// <param name="id">品牌机型ID</param>
        /// <returns>控制器IOController</returns>
        public T GetController(string id)
        {
            // A null or unknown id yields default(T), which is null for reference types, rather
            // than throwing.
            if (id != null && _controllers.ContainsKey(id))
            {
                return _controllers[id];
            }

            return default(T);
        }


        /// <summary>
        /// 获取指定品牌下所有机型
        /// </summary>
        /// <returns></returns>
        public string[] GetSupportedModels(string brand)
        {
            // Brands must match exactly, including case.
            return _controllers.Values.Where(c => c.Model.Brand == brand).Select(c => c.Model.ModelNumber)
                .ToArray();
        }
    }

    /// <summary>
    ///  控制器工厂类
    /// </summary> 
    /// <typeparam name="TController"></typeparam>
    /// <typeparam name="TPeripheral"></typeparam>
    public class PeripheralControllerFactory<TController, TPeripheral>
        : IPeripheralControllerFactory<TController, TPeripheral>,
        IInitiable
        where TController : IPeripheralController<TPeripheral>
        where TPeripheral : IPeripheral
    {
        readonly SortedDictionary<string, TController> _controllers = new SortedDictionary<string, TController>();

        /// <summary>
        /// 支持的品牌
        /// </summary>
        /// <returns>返回支持的品牌列表。</returns>
        public string[] SupportedBrands 
            => _controllers.Values.Select(c => c.Model.Brand).Distinct().ToArray();

        /// <summary>
        /// 支持的品牌机型
        /// </summary>
        /// <returns>返回支持的品牌机型列表。格式：Brand-Model </returns>
        public string[] SupportedBrandModels => _controllers.Keys.ToArray();

        /// <summary>
        /// 根据品牌机型获取控制器
        /// </summary>
        /// <param name="id">品牌机型ID</param>
        /// <returns>控制器IOController</returns>
        public TController GetController(string id)
        {
            if (id != null && _controllers.ContainsKey(id))
            {
                return _controllers[id];
            }

            return default(TController);
        }
        

        /// <summary>
        /// 根据品牌机型获取控制器通道对象
        /// </summary>
        /// <param name="model">品牌机型</param>
        /// <param name="id">通道ID</param>
        /// <returns>返回外设</returns>
        public TPeripheral GetPeripheral(IPeripheralModel model, string id)
        {
            // Returns default when the model's id names no registered controller; otherwise that
            // controller creates or reuses the peripheral.
            var controller = GetController(model.Id);
            return controller != null ? controller.GetPeripheral(id) : default(TPeripheral);
        }
        

        /// <summary>
        /// 获取指定品牌下所有机型
        /// </summary>
        /// <returns></returns>
        public string[] GetSupportedModels(string brand)
        {
            return _controllers.Values.Where(c => c.Model.Brand == brand).Select(c => c.Model.ModelNumber)
                .ToArray();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>初始化是否成功</returns>
        public bool Init()
        {
            var controllers = PluginCore.Container.Default.ResolveAll<TController>();
            foreach (var c in controllers)
            {
                if (!_controllers.ContainsKey(c.Model.Id))
                {
                    // Controllers whose DriverInstalled returns false are logged and never
                    // registered, so GetController cannot return them.
                    if (c.DriverInstalled())
                    {
                        _controllers.Add(c.Model.Id, c);
                    }
                    else
                    {
                        Log.LoggerHelper.Info($"驱动未安装：{c.Model}");
                    }
                }
            }

            bool suncess= true;
            foreach (var c in _controllers.Values)
            {
                // &= still calls Init on every controller after one fails, so all are attempted,
                // and the result is true only if each one succeeded.
                suncess &= c.Init();
            }

            return suncess;
        }

        /// <summary>
        /// 反初始化
        /// </summary>
        public void Uninit()
        {
            var controllers = _controllers.Values;
            foreach (var controller in controllers)
            {
                var controller1 = controller;
                // Each Uninit runs on its own task that is not awaited, so this returns before the
                // controllers finish and their failures are not reported here.
                Task.Run(() => controller1.Uninit());
            }             
        }
    }
}
