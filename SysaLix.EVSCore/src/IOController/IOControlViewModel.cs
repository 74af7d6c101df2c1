/*
 * Plain data for listing IO ports on screen and for passing port trigger events to handlers.
 */
using System;

namespace SysaLix.EVSCore.IOController
{
    public class IoPortItem
    {
        
        public int Port { get; set; }
        public int Mode { get; set; }
        public int Level { get; set; }
        public int ExtendCardNo { get; set; }


        public override string ToString()
        {
            // Mode 0 prints Input and any other value prints Output, for example Output IO:5
            // Level:1.
            return $"{(Mode==0?"Input":"Output")} IO:{Port} Level:{Level}";
            
        }
    }
    public class IOPortTriggerEventArgs : EventArgs
    {
        public int Port { get; set; }
        public string Name { get; set; }
        public IOPortEventType EventType { get; set; }
        public int TriggerLevel { get; set; }
        public int Level { get; set; }

        public long Count { get; set; }

        
    }
}
