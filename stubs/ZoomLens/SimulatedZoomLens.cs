// Stand-in for a motorised zoom lens on a serial port: the position follows GoHome, GoTo and Adjust
// within 0..10000 steps, and every move ends at once.
using SysaLix.EVSCore.ZoomLens;

namespace SysaLix.Stub.ZoomLens
{
    public class SimulatedZoomLens : AbstractZoomLens
    {
        private int _position;

        public SimulatedZoomLens()
        {
            _minLength = 0;
            _maxLength = 10000;
        }

        public override bool DoInit()
        {
            return true;
        }

        public override bool DoUninit()
        {
            return true;
        }

        public override int IsMoving()
        {
            return 0;
        }

        public override int GetPosition()
        {
            return _position;
        }

        public override bool GoHome(bool asyncMode = false)
        {
            return GoTo(_minLength, asyncMode);
        }

        public override bool GoTo(int value, bool asyncMode = false)
        {
            if (!Initialized)
            {
                LastError = "变焦镜头未初始化";
                return false;
            }
            if (value < _minLength || value > _maxLength)
            {
                LastError = $"位置{value}超出范围{_minLength}~{_maxLength}";
                return false;
            }
            _position = value;
            return true;
        }

        public override bool Adjust(bool positive, bool coarseTuning, bool asyncMode = false)
        {
            var step = coarseTuning ? CoarseTurningStep : FineTurningStep;
            var target = _position + (positive ? step : -step);
            return GoTo(target < _minLength ? _minLength : target > _maxLength ? _maxLength : target, asyncMode);
        }
    }
}
