/*
 * Declares an image preprocessing step with descriptive strings, input properties and their
 * values, an active flag and a Clone method.
 */
using SysaLix.EVSCore.AlgorithmTools;
using SysaLix.EVSCore.Common.Property;
using System.Drawing;

namespace SysaLix.EVSCore.Preprocessor
{
    public interface IPreprocessor
    {
        string Code { get; }

        string Id { get; set; }

        string Name { get; }

        string Description { get; }

        string CategoryCode { get; }

        InputProperty[] GetInputProperties();

        PropertyValueCollection InputProperties { get; }

        /// <summary>
        /// The DetectionRegion is optional; callers may omit it, and it then defaults to null.
        /// </summary>
        Common.OperationResult<Bitmap> Run(Bitmap image, DetectionRegion detectionRegion = null);

        bool IsActive { get; set; }

        IPreprocessor Clone();
    }
}
