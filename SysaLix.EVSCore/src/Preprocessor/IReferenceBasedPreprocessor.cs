/*
 * Declares a preprocessor that also holds a settable reference Bitmap.
 */
using System.Drawing;

namespace SysaLix.EVSCore.Preprocessor
{
    public interface IReferenceBasedPreprocessor : IPreprocessor
    {
        Bitmap ReferenceImage { get; set; }
    }
}
