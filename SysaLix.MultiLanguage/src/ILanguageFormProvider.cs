/*
 * Contract for applying one language's texts to a form, reporting whether they were applied.
 */
using System.Windows.Forms;

namespace SysaLix.MultiLanguage
{
    public interface ILanguageFormProvider
    {
        bool LoadResource(LanguageManager manager, Control form, string language, ToolTip toolTip = null);
    }
}
