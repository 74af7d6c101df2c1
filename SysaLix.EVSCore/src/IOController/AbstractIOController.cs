/*
 * Base class for digital IO controllers. Hardware subclasses override the per-port and batch read
 * and write methods; the defaults here return 0 for reads and -1 for writes. Settings live in the
 * inherited SettingObject, are exposed as IOControlSetting and are replaced through Config. On top
 * of Write it builds Signal, a timed pulse that drives a port to its active level, waits, and then
 * restores the idle level, either on the calling thread or on a thread-pool task.
 */
using System.Threading.Tasks;
using SysaLix.EVSCore.Peripheral;

namespace SysaLix.EVSCore.IOController
{
    public abstract class AbstractIOController : AbstractPeripheralController, IIOController
    {
        public abstract int CardNum { get; }



        public virtual bool DefaultVoltIsHighVolt { get; set; } = true;

        /// <summary>
        /// Pulse length for the Signal overload that takes no duration; it is separate from
        /// IOControlSetting.SignalDurationInMs, which this class does not read.
        /// </summary>
        public int SignalDurationInMs { get; set; } = 200;

        public abstract bool IsHighVolt(int port);

        protected AbstractIOController()
        {
            SettingObject = new IOControlSetting();
        }
        public IOControlSetting Setting
        {
            get { return (IOControlSetting)SettingObject; }
            set { Config(value); }
        }

        public virtual int PortNoStartedFrom
        {
            get;
            set;
        }

        
        public string LastError { get; set; }
        public virtual int ReadInput(int port)
        {
            return 0;
        }

        public virtual int ReadInputEx(int port, int node)
        {
            return 0;
        }

        public virtual uint ReadInputBatch(int portNo)
        {
            return 0;
        }

        public virtual uint ReadInputBatchEx(int portNo, int node)
        {
            return 0;
        }

        public virtual int ReadOutput(int port)
        {
            return 0;
        }

        public virtual int ReadOutputEx(int port, int node)
        {
            return 0;
        }

        public virtual uint ReadOutputBatch(int portNo)
        {
            return 0;
        }

        public virtual uint ReadOutputBatchEx(int portNo, int node)
        {
            return 0;
        }

        public virtual int Write(int port, int val)
        {
            return -1;
        }

        public virtual int WriteEx(int port, int node, int val)
        {
            return -1;
        }

        public virtual int WriteBatch(int portNo, uint val)
        {
            return -1;
        }

        public virtual int WriteBatchEx(int portNo, int node, uint val)
        {
            return -1;
        }

        /// <summary>
        /// The idle level is 1 when defaultHighVolt is true, so the port goes to 0 for durationInMs
        /// and then back to 1; passing false gives a pulse to 1 instead. Write results are ignored,
        /// and the thread blocks for the whole duration.
        /// </summary>
        private bool DoSignal(int port, int durationInMs, bool defaultHighVolt = true)
        {
         
            Write(port, defaultHighVolt ? 0 : 1);
            System.Threading.Thread.Sleep(durationInMs);
            Write(port, defaultHighVolt ? 1 : 0);

            return true;
        }

        /// <summary>
        /// The pulse length comes from SignalDurationInMs, and the idle level comes from the
        /// defaultHighVolt parameter, not from DefaultVoltIsHighVolt.
        /// </summary>
        public bool Signal(int port, bool defaultHighVolt=true, bool asyncMode = true
            )
        {
         if (!asyncMode)
            {
                return DoSignal(port, SignalDurationInMs, defaultHighVolt);
            }

            // The task is not awaited, so true is returned before the pulse ends, and two quick
            // calls on one port can overlap.
            Task.Run(() =>
            {
                return DoSignal(port, SignalDurationInMs, defaultHighVolt);
            });
            return true;
        }

        public bool Signal(int port, int durationInMs,bool defaultHighVolt = true,
            bool asyncMode = true)
        {
            if (!asyncMode)
            {
                return DoSignal(port, durationInMs, defaultHighVolt);
            }
            Task.Run(() =>
            {
                return DoSignal(port, durationInMs, defaultHighVolt);
            });
            return true;
        }



    }
}
