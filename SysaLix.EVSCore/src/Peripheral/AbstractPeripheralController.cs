/*
 * Base for peripheral controllers that tracks initialization and connection in three flags and
 * calls the subclass hooks DoInit, DoUninit, DoConnect and DoDisconnect only when the state
 * changes. Init also connects, and Connect initializes first when needed, so either call brings a
 * controller online. Config stores a clone of the setting. The generic subclass adds a cache of
 * peripherals by id, created on demand.
 */
using System;
using System.Collections.Generic;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Peripheral
{
    /// <summary>
    /// 外设控制器抽象基类
    /// </summary>
    public abstract class AbstractPeripheralController : IPeripheralController
    {
        protected IPeripheralSetting SettingObject;

        /// <summary>
        /// 控制器型号信息
        /// </summary>
        public abstract IPeripheralModel Model { get; }

        private bool _initialized;
        /// <summary>
        /// Starts true, so Uninit on a controller that was never initialized skips DoUninit and
        /// reports success.
        /// </summary>
        private bool _uninitialized = true;
        private bool _connected;

        /// <summary>
        /// 是否已初始化
        /// </summary>
        public bool Initialized => _initialized;

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool Connected => _connected;

        /// <summary>
        /// 外设设置
        /// </summary>
        public IPeripheralSetting Setting
        {
            get => SettingObject;
            set => Config(value);
        }

        /// <summary>
        /// 检查驱动是否已安装。<para />
        /// 只有安装了驱动才能调用 <see cref="AbstractPeripheralController.DoInit"/> 进行初始化。
        /// </summary>
        /// <returns></returns>
        public virtual bool DriverInstalled()
        {
            return true;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>初始化是否成功</returns>
        public bool Init()
        {
            // DoInit runs once while the controller stays initialized and never when
            // DriverInstalled returns false; the connect step follows every successful call, but
            // Connect does nothing once connected.
            if (!_initialized && DriverInstalled())
            {
                _initialized = DoInit();
            }
            _uninitialized = !_initialized;
            if (_initialized)
            {
                Connect();
            }
            return _initialized;
        }

        /// <summary>
        /// 反初始化
        /// </summary>
        /// <returns>反初始化是否成功</returns>
        public bool Uninit()
        {
            // Uninit leaves _connected unchanged, so call Disconnect first: Disconnect after
            // Uninit only clears the flag, without DoDisconnect or DisconnectHandler.
            if (!_uninitialized)
            {
                _uninitialized = DoUninit();
            }
            _initialized = !_uninitialized;
            return _uninitialized;
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <returns>连接是否成功</returns>
        public bool Connect()
        {
            if (!_connected)
            {
                // On a fresh controller, Init calls back into Connect, which runs DoConnect; the
                // !_connected check below keeps this outer call from connecting a second time.
                if (!_initialized) Init();
                if (!_initialized) _connected = false;
                else if (!_connected)
                {
                    _connected = DoConnect();
                    if (_connected)
                        OnConnect(null);
                }

            }
            return _connected;
        }

        /// <summary>
        /// 如果子类需要修改连接方式，可以重写该方法
        /// </summary>
        /// <returns></returns>
        public virtual bool DoConnect()
        {
            return true;
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns>断连是否成功</returns>
        public bool Disconnect()
        {
            if (_connected)
            {
                if (_uninitialized)
                {
                    _connected = false;
                }else
                {
                    // If DoDisconnect returns false, the controller stays marked as connected and
                    // no event is raised.
                    _connected = !DoDisconnect();
                    if (!_connected)
                        OnDisconnect(null);
                }
            }

            return !_connected;
        }

        /// <summary>
        /// 如果子类需要修改断开连接的方式，可以重写该方法
        /// </summary>
        /// <returns></returns>
        public virtual bool DoDisconnect()
        {
            return true;
        }

        /// <summary>
        /// 配置外设
        /// </summary>
        public virtual void Config(IPeripheralSetting setting)
        {
            // Keeps the result of SerializingClone rather than the object that was passed in.
            SettingObject = setting.SerializingClone();
        }

        /// <summary>
        /// 连接事件
        /// </summary>
        public event EventHandler ConnectHandler;

        /// <summary>
        /// 断开连接事件
        /// </summary>
        public event EventHandler DisconnectHandler;

        /// <summary>
        /// Both raisers set the flag and invoke their event with a null sender; the base class
        /// passes null args.
        /// </summary>
        protected void OnConnect(EventArgs e)
        {
            _connected = true;
            ConnectHandler?.Invoke(null, e);
        }

        protected void OnDisconnect(EventArgs e)
        {
            _connected = false;
            DisconnectHandler?.Invoke(null, e);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>初始化是否成功</returns>
        public abstract bool DoInit();

        /// <summary>
        /// 反初始化
        /// </summary>
        /// <returns>反初始化是否成功</returns>
        public abstract bool DoUninit();
    }

    /// <summary>
    ///  控制器抽象基类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class AbstractPeripheralController<T> : AbstractPeripheralController
        where T : IPeripheral
    {
        protected Dictionary<string, T> Peripherals { get; } = new Dictionary<string, T>();

        protected abstract T CreatePeripheral(string id);

        public T GetPeripheral(string id)
        {
            // A cached null counts as missing and is replaced; a null id makes the dictionary
            // lookup throw ArgumentNullException.
            if (Peripherals.TryGetValue(id, out var peripheral)&& peripheral!=null)
            {
                return peripheral;
            }

            var peripheralObj = CreatePeripheral(id);
            // A new peripheral gets this controller's Model and the requested id before it is
            // cached, so later calls with the same id return the same object.
            peripheralObj.Model = Model;
            peripheralObj.Id = id;

            Peripherals[id] = peripheralObj;
            return Peripherals[id];
        }
    }
}
