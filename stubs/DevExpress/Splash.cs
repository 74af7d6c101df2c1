// Stand-in for DevExpress.XtraSplashScreen and DevExpress.XtraWaitForm (DevExpress WinForms). The
// splash or wait form is shown modeless on the parent form's UI thread: ShowForm and CloseForm post
// their work there and return at once, so they may be called from any thread. Failures to show are
// written to the trace and never reach the caller.
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreen : XtraForm
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
        }
    }

    public class SplashScreenManager
    {
        private static Control _owner;
        private static Form _form;

        /// <summary>
        /// Shows the splash form now and closes it when the parent form is first shown.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            ShowForm(parentForm, splashFormType, useFadeIn, useFadeOut, false);
            if (parentForm != null)
            {
                parentForm.Shown += (sender, e) => CloseForm();
            }
        }

        /// <summary>
        /// Shows a form of the given type; does nothing while another one is shown.
        /// </summary>
        public static void ShowForm(Form parentForm, Type formType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            Post(parentForm, () =>
            {
                if (_form != null || formType == null)
                {
                    return;
                }
                _form = (Form)Activator.CreateInstance(formType);
                _form.StartPosition = FormStartPosition.CenterScreen;
                _form.TopMost = true;
                _form.Show();
                _form.Update();
            });
        }

        public static void CloseForm()
        {
            Post(null, () =>
            {
                _form?.Close();
                _form?.Dispose();
                _form = null;
            });
        }

        /// <summary>
        /// Runs the action on the owner's UI thread without waiting. Before the owner has a window
        /// (a form showing a splash while it is being built) the caller is that thread, so the action
        /// runs at once.
        /// </summary>
        private static void Post(Control owner, Action action)
        {
            _owner = owner ?? _owner;
            Action guarded = () =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("SplashScreenManager: " + ex);
                }
            };
            var target = _owner;
            if (target != null && target.IsHandleCreated)
            {
                target.BeginInvoke(guarded);
            }
            else
            {
                guarded();
            }
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : DevExpress.XtraSplashScreen.SplashScreen
    {
    }
}
