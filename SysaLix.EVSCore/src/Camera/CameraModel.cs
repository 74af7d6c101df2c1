/*
 * Identifies a camera by brand and model number, with a 3D flag that only the brand, model and
 * flag constructor sets. Two models are equal only when they share a runtime type and have
 * non-null, equal brand and model-number strings. The comparer-style Equals and GetHashCode
 * forward to the instance overrides.
 */
using SysaLix.EVSCore.Peripheral;
using SysaLix.PluginCore.Json;

namespace SysaLix.EVSCore.Camera
{
    [JsonSerializeFlag("4b910eb0-3c74-4fa9-a2b9-d56a2dcee263")]
    public class CameraModel : PeripheralModel, ICameraModel
    {
        #region constructor

        public CameraModel()
        {
        }

        public CameraModel(ICameraModel model)
            : base(model)
        {
        }

        public CameraModel(string brand, string model)
            : base(brand, model)
        {
        }

        public CameraModel(string brand, string model, bool is3DCamera)
            : base(brand, model)
        {
            Is3DCamera = is3DCamera;
        }

        #endregion

        public bool Equals(ICameraModel x, ICameraModel y)
        {
            // Null on either side gives false, even when both sides are null.
            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        public int GetHashCode(ICameraModel obj)
        {
            return obj.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly, so a CameraModel never equals an instance of a
            // subclass.
            if (obj == null || !GetType().Equals(obj.GetType()))
            {
                return false;
            }

            var other = (ICameraModel) obj;
            if (Brand == null || ModelNumber == null || other.Brand == null || other.ModelNumber == null)
            {
                return false;
            }

            return Brand.Equals(other.Brand) && ModelNumber.Equals(other.ModelNumber);
        }

        public override int GetHashCode()
        {
            // XORs the brand hash with the model-number hash, adding 1 to the latter for a 3D
            // camera.
            return Brand.GetHashCode() ^ (ModelNumber.GetHashCode() + (Is3DCamera ? 1 : 0));
        }

        public bool Is3DCamera { get; protected set; } = false;
    }
}
