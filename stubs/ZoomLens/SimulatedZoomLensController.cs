// Stand-in for a zoom lens controller plug-in (the lens maker's controller): every port gets a
// simulated lens.
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.ZoomLens;

namespace SysaLix.Stub.ZoomLens
{
    public class SimulatedZoomLensController : AbstractZoomLensController
    {
        public override IPeripheralModel Model { get; } = new PeripheralModel("Simulated", "ZoomLens");

        public override bool DoInit()
        {
            return true;
        }

        public override bool DoUninit()
        {
            return true;
        }

        protected override IZoomLens CreatePeripheral(string id)
        {
            return new SimulatedZoomLens();
        }
    }
}
