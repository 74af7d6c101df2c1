/*
 * Exercises the multi-language manager end to end: Init loads the language files, a per-assembly
 * manager lists them, and switching culture then reloading a form relabels the form and its
 * controls by their names.
 */
using System.Windows.Forms;
using SysaLix.MultiLanguage;
using Xunit;

namespace SysaLix.Tests
{
    public class MultiLanguageTests
    {
        [Fact]
        public void LanguageFilesAreLoadedSwitchedAndAppliedToAForm()
        {
            MultiLanguageManager.Init();
            var manager = MultiLanguageManager.GetInstance(typeof(MultiLanguageTests).Assembly);
            // Languages are expected as display name plus culture code, in this order.
            Assert.Equal(new[] { "English(en-US)", "中文(zh-CN)" }, manager.SupportedLanguages);

            using (var form = new Form { Name = "FrmDemo" })
            {
                var button = new Button { Name = "btnOk", Text = "btnOk" };
                form.Controls.Add(button);

                // The static switch is made with false, and the form is then reloaded explicitly
                // to apply the new texts.
                Assert.True(MultiLanguageManager.ChangeLanguageResource("zh-CN", false));
                Assert.True(manager.LoadFormResource(form));
                Assert.Equal("确定", button.Text);
                Assert.Equal("演示", form.Text);
                Assert.Equal("你好 A", manager.GetValue("Greeting", "A"));

                MultiLanguageManager.ChangeLanguageResource("en-US", false);
                manager.LoadFormResource(form);
                Assert.Equal("OK", button.Text);
                // Key x has no entry for this form, so the supplied default is expected back.
                Assert.Equal("Hello A", manager.GetValueOrDefault(form, "x", "Hello A"));
                // A culture absent from the supported list is rejected.
                Assert.False(manager.ChangeLanguageResource("fr-FR"));
            }
        }
    }
}
