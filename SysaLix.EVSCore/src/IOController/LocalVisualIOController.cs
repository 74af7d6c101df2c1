/*
 * An in-memory IO controller that simulates ports with two BitArrays, one for inputs and one for
 * outputs, each 32 bits until Config resizes them from the first input and output card groups.
 * DoInit fills both arrays with the default level. Write sets output bits and WriteInput sets
 * input bits, so inputs can be driven from code. Single and batch reads return the stored bits,
 * while the node-based methods keep the base defaults.
 */
using System;
using System.Collections;
using System.Linq;
using SysaLix.EVSCore.Peripheral;
using SysaLix.Log;

namespace SysaLix.EVSCore.IOController
{
    public class LocalVisualIOController : AbstractIOController
    {
        private BitArray _inputBitArray = new BitArray(32);
        private BitArray _outputBitArray = new BitArray(32);

        public override bool DoInit()
        {
            _inputBitArray.SetAll(DefaultVoltIsHighVolt);
            _outputBitArray.SetAll(DefaultVoltIsHighVolt);
            LoggerHelper.Debug("初始化本地虚拟IO" );
            return true;
        }

        public override bool DoUninit()
        {
            LoggerHelper.Debug("卸载本地虚拟IO");
            return true;
        }



        /// <summary>
        /// Nothing assigns this, so it reads 0.
        /// </summary>
        public override int CardNum
        {
            get;
        }

        public override IPeripheralModel Model => new PeripheralModel("SysaLix 示例科技", "Virtual IO 虚拟IO");

        private int DefaultIoValue => DefaultVoltIsHighVolt?1:0;

        /// <summary>
        /// Only the upper bound is checked; a negative port passes here and is left to BitArray,
        /// which throws for it.
        /// </summary>
        private bool IsPortExist(BitArray bitArray, int port)
        {
            return bitArray.Count > port;
        }
        public override int ReadInput(int port)
        {

            // A port past the end reads as the default level, for example 1 when
            // DefaultVoltIsHighVolt is true, rather than as an error.
            if (!IsPortExist(_inputBitArray, port))
                return DefaultIoValue;

            return Convert.ToInt32(_inputBitArray.Get(port));
        }

        public override uint ReadInputBatch(int portNo)
        {
            // Arrays are capped at 32 bits, so they fit in one word: with 8 channels cap is 1, and
            // bits 0 and 2 set give 5. With zero channels cap is 0, and the index below throws.
            var cap = (int)Math.Ceiling(_inputBitArray.Count / 32.0);

            int[] words = new int[cap];

            _inputBitArray.CopyTo(words, 0);

            // Any word index past the last falls back to word 0.
            portNo = portNo >= cap ? 0 : portNo;


            return (uint)words[portNo];
        }

        public override int ReadOutput(int port)
        {
            if (!IsPortExist(_outputBitArray, port))
                return DefaultIoValue;
            return Convert.ToInt32(_outputBitArray.Get(port));
        }

        public override uint ReadOutputBatch(int portNo)
        {
            var cap = (int)Math.Ceiling(_outputBitArray.Count / 32.0);

            int[] words = new int[cap];

            _outputBitArray.CopyTo(words, 0);

            portNo = portNo >= cap ? 0 : portNo;

            return (uint)words[portNo];
        }

        public override int Write(int port, int val)
        {
            try
            {

                if (!IsPortExist(_outputBitArray, port))
                    return -1;

                // Any nonzero val sets the bit; exceptions are logged and reported as -1.
                _outputBitArray.Set(port, Convert.ToBoolean(val));
                return 0;
            }
            catch (Exception exception)
            {
                LoggerHelper.Error(string.Format("Write Output Port {0} Error", port), exception);
            }

            return -1;
        }

        public virtual int WriteInput(int port, int val)
        {
            try
            {
                if (!IsPortExist(_inputBitArray, port))
                    return -1;

                _inputBitArray.Set(port, Convert.ToBoolean(val));
                return 0;
            }
            catch (Exception exception)
            {
                LoggerHelper.Error(string.Format("Write Input Port {0} Error", port), exception);
            }

            return -1;
        }

        /// <summary>
        /// Reads only the input bits; a port outside the range, negative ones included, gives
        /// false.
        /// </summary>
        public override bool IsHighVolt(int port)
        {
            return _inputBitArray.Count > port && port >= 0 && _inputBitArray[port];
        }


        public override void Config(IPeripheralSetting setting)
        {
            // Settings that are not IO settings are ignored without calling the base Config.
            if (!(setting is IOControlSetting s))
            {
                return;
            }

            base.Config(setting);

            var inputGroup = s.IOGroups.FirstOrDefault(x => x.Type == 0);
            var outputGroup = s.IOGroups.FirstOrDefault(x => x.Type == 1);

            var defaultVolt = DefaultVoltIsHighVolt;

            // Each resize replaces the array, so bits written earlier are lost and every bit
            // restarts at the default level; a missing group keeps its current array.
            if (inputGroup != null)
            {
                _inputBitArray = new BitArray(inputGroup.Channels > 32 ? 32 : inputGroup.Channels, defaultVolt);

            }
            if (outputGroup != null)
            {
                _outputBitArray = new BitArray(outputGroup.Channels > 32 ? 32 : outputGroup.Channels, defaultVolt);

            }
        }

    }
}
