/*
 * Opens the new project, edit project and global settings dialogs by clicking the main window's
 * ribbon items, and works their controls through private fields read by reflection. OnDialog does
 * the driving. A 50 ms WinForms timer watches for the dialog, hands it to the test's action
 * through BeginInvoke, and meanwhile closes every message box and keeps its text in _messages. The
 * tests then compare _messages with the prompts they expect. All tests share one main window and
 * one AppSetting, so each test undoes in finally what it changes: the current project, settings
 * values, language and password. Two tests reach outside the process: one starts a local FTP
 * server on a free loopback port, the other tries a serial device path that does not exist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using SysaLix.AfterDieCuttingInspectionSystem;
using SysaLix.EasyVisionSystem;
using SysaLix.EVSCore.IOController;
using SysaLix.EVSCore.Light;
using SysaLix.EVSCore.Peripheral;
using SysaLix.EVSCore.Project;
using SysaLix.EVSCore.Storage;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Settings;
using SysaLix.MultiLanguage;
using SysaLix.PluginCore.Json;
using SysaLix.PluginCore.Plugin;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SysaLix.App.Tests
{
    /// <summary>
    /// New/edit project and the global settings, through the dialogs as the main window opens them.
    /// </summary>
    [Collection("MainWindow")]
    public class ProjectSettingTests
    {
        private readonly MainWindowFixture _fixture;
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts with an
        /// empty list and sees only its own message boxes.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        public ProjectSettingTests(MainWindowFixture fixture)
        {
            _fixture = fixture;
            // Points the language manager at the application assembly's name, because the test
            // host's entry assembly is not FrmMain's.
            MultiLanguageManager.EntryAssemblyName = typeof(FrmMain).Assembly.GetName().Name;
        }

        /// <summary>
        /// Clicks the ribbon item and runs act on its dialog once shown; message boxes are closed
        /// and their texts kept in _messages. act must close the dialog.
        /// </summary>
        private void OnDialog<T>(string item, Action<T> act) where T : Form
        {
            // Set on the first tick that finds the dialog, so act runs once even though the dialog
            // stays visible over many ticks.
            var done = false;
            // Filled on the UI thread inside the BeginInvoke callback, then rethrown after the
            // click returns, keeping act's original stack trace.
            ExceptionDispatchInfo error = null;
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Message boxes are found by their type name. Their text is taken from the
                    // first non-public string instance field whose name contains "text", or null
                    // if there is none. ToList copies the matches first, because closing a form
                    // changes OpenForms while it is being enumerated.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        _messages.Add(box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                            .Where(f => f.FieldType == typeof(string) && f.Name.Contains("text")).Select(f => (string)f.GetValue(box)).FirstOrDefault());
                        box.Close();
                    }
                    // Only a visible dialog counts, so one that exists but is not yet shown is
                    // picked up on a later tick.
                    var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (!done && dialog != null)
                    {
                        done = true;
                        // Run outside the tick, so the tick can close the message boxes act raises.
                        dialog.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                act(dialog);
                            }
                            catch (Exception ex)
                            {
                                error = ExceptionDispatchInfo.Capture(ex);
                                // Closing the dialog after a failure lets the click that opened it
                                // return, so the error can be rethrown.
                                dialog.Close();
                            }
                        }));
                    }
                };
                timer.Start();
                // PerformClick returns only once the dialog has closed, which is why act must
                // close it. The timer keeps ticking in the dialog's message loop in the meantime.
                _fixture.Field<BarButtonItem>(item).PerformClick();
            }
            // Rethrown before the done check, so a failing assert inside act is reported rather
            // than a bare false.
            error?.Throw();
            Assert.True(done);
        }

        /// <summary>
        /// Reads a non-public instance field of the form by its name. A misspelt name gives a null
        /// FieldInfo, and the call then throws NullReferenceException.
        /// </summary>
        private static TC F<TC>(Form form, string name)
        {
            return (TC)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(Form form, string button)
        {
            F<SimpleButton>(form, button).PerformClick();
        }

        private static void Select(Form form, string combo, string item)
        {
            var edit = F<ComboBoxEdit>(form, combo);
            // An item missing from the list gives an index of -1.
            edit.SelectedIndex = edit.Properties.Items.IndexOf(item);
        }

        private static void Page(Form form, string page)
        {
            F<XtraTabControl>(form, "xtraTabControl").SelectedTabPage = F<XtraTabPage>(form, page);
            // Lets the messages from the tab switch run before the test works with the controls on
            // that page.
            Application.DoEvents();
        }

        [Fact]
        public void NewProjectIsSavedAndOpened()
        {
            // A random six-character suffix keeps the name from clashing with a folder left behind
            // by an earlier run.
            var name = "New" + Guid.NewGuid().ToString("N").Substring(0, 6);
            try
            {
                OnDialog<FrmProject>("biNewProject", frm =>
                {
                    F<TextEdit>(frm, "txtName").Text = name;
                    F<MemoEdit>(frm, "mmeDesc").Text = "新物料";
                    F<SpinEdit>(frm, "spnEdtPenWidth").Value = 5;
                    Click(frm, "btnOK");
                });
                Assert.Equal(name, ProjectManager.CurrentProject.Name);
                Assert.Equal(name, AppSetting.Instance.LastProjectName);
                Assert.Equal("新物料", ProjectManager.CurrentProject.Description);
                Assert.Equal(5, ProjectManager.CurrentProject.LoadSetting<ProjectSetting>(ProjectSettingType.Default, true).PenWidth);
                // The new project starts from the current one's image process flows.
                Assert.NotNull(ProjectManager.CurrentProject.GetImageProcessFlow(1).Camera);
            }
            finally
            {
                // The default project is loaded again before the new project's folder is deleted,
                // so the folder is no longer the current project when it goes.
                ProjectManager.Load(ProjectManager.DefaultProjectName, true);
                Directory.Delete(Path.Combine(ProjectManager.ProjectsDir, name), true);
            }
        }

        [Fact]
        public void NewProjectWithoutNameIsRefused()
        {
            OnDialog<FrmProject>("biNewProject", frm =>
            {
                Click(frm, "btnOK");
                Assert.True(frm.Visible);
                Click(frm, "btnCancel");
            });
            Assert.Equal(new[] { "请输入项目名称" }, _messages);
        }

        [Fact]
        public void EditProjectSavesAndReloadsIt()
        {
            var before = ProjectManager.CurrentProject;
            // The original location is kept so finally can write it back.
            var location = before.LoadSetting<ProjectSetting>(ProjectSettingType.Default, true).NgAlgorithmToolIdsStringLocation;
            try
            {
                OnDialog<FrmProject>("biEditProject", frm =>
                {
                    Assert.Equal("Default", F<TextEdit>(frm, "txtName").Text);
                    F<MemoEdit>(frm, "mmeDesc").Text = "编辑";
                    // The test expects this field to land in NgAlgorithmToolIdsStringLocation.X,
                    // as the assert below checks.
                    F<TextEdit>(frm, "txtX4NgAlgorithmToolId").Text = "40";
                    Click(frm, "btnOK");
                });
                // OK reloads the project, so CurrentProject becomes a different object.
                Assert.NotSame(before, ProjectManager.CurrentProject);
                Assert.Equal("编辑", ProjectManager.CurrentProject.Description);
                Assert.Equal(40, ProjectManager.CurrentProject.LoadSetting<ProjectSetting>(ProjectSettingType.Default, false).NgAlgorithmToolIdsStringLocation.X);
            }
            finally
            {
                var setting = ProjectManager.CurrentProject.LoadSetting<ProjectSetting>(ProjectSettingType.Default, true);
                setting.NgAlgorithmToolIdsStringLocation = location;
                ProjectManager.CurrentProject.SaveSetting(ProjectSettingType.Default, setting);
                // The description is cleared and the project saved, together with the restored
                // location.
                ProjectManager.CurrentProject.Description = null;
                ProjectManager.Save(ProjectManager.CurrentProject);
            }
        }

        [Fact]
        public void GlobalSettingsOkSavesAndCancelRestoresTheLanguage()
        {
            var fontSize = AppSetting.Instance.FontSize;
            var colorOk = AppSetting.Instance.Color4OK;
            try
            {
                OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
                {
                    Select(frm, "cmbLanguages", "简体中文(zh-CN)");
                    F<ComboBoxEdit>(frm, "cmbFontSize").EditValue = "11";
                    F<ColorPickEdit>(frm, "colorPicEditOK").Color = Color.Blue;
                    Click(frm, "btnOK");
                });
                // Reads the settings file back from the Settings folder under the base directory,
                // so the check is made against what was written to disk, not against memory.
                var saved = new JsonStorage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings")).Load<AppSetting>("AppSetting");
                Assert.Equal(11, saved.FontSize);
                Assert.Equal(Color.Blue.ToArgb(), saved.Color4OK.ToArgb());

                OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
                {
                    // Picking English in the dialog relabels it at once, so btnOK already reads
                    // "OK". Cancel must then bring back the zh-CN chosen by the first dialog.
                    Select(frm, "cmbLanguages", "English(en-US)");
                    Assert.Equal("OK", F<SimpleButton>(frm, "btnOK").Text);
                    Click(frm, "btnCancel");
                });
                Assert.Equal("zh-CN", MultiLanguageManager.EntryInstance.CurrentLanguage);
            }
            finally
            {
                AppSetting.Instance.FontSize = fontSize;
                AppSetting.Instance.Color4OK = colorOk;
                AppSetting.Save();
            }
        }

        [Fact]
        public void LightTestReachesTheProjectIoCardWithoutSaving()
        {
            // The IO controller for the LocalVisualIOController model is fetched from the plugin
            // factory, so the test can read its outputs directly.
            var io = PluginManager.Instance.GetFactory<IIOControllerFactory>().GetController(new LocalVisualIOController().Model.Id);
            var saved = AppSetting.Instance.LightControlSetting;
            // The light setting is replaced in memory only, with an IO light controller. It is put
            // back in finally without saving, which matches the test's claim that nothing is
            // saved.
            AppSetting.Instance.LightControlSetting = new LightControllerSetting { Id = new IOLightController().Model.Id };
            // The idle output level is 1 when DefaultVoltIsHighVolt is set and 0 otherwise;
            // opening the light should drive the opposite level.
            var idle = io.DefaultVoltIsHighVolt ? 1 : 0;
            try
            {
                OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
                {
                    Page(frm, "xtraTabPageSetting2");
                    Assert.Equal(io.Model.Id, F<ComboBoxEdit>(frm, "cmbIOBrand").Text);
                    // The test expects light channel 3 set here to show on IO output 2.
                    F<SpinEdit>(frm, "spnLightChannel").Value = 3;
                    Click(frm, "btnLightOpen");
                    Assert.Equal(1 - idle, io.ReadOutput(2));
                    Click(frm, "bntLightClose");
                    Assert.Equal(idle, io.ReadOutput(2));
                    Click(frm, "btnCancel");
                });
            }
            finally
            {
                AppSetting.Instance.LightControlSetting = saved;
            }
            // No message box may have come up during the light test.
            Assert.Empty(_messages);
        }

        [Fact]
        public void FtpTestConnectsToALocalServer()
        {
            var port = FreePort();
            // A temp folder named after the port serves as the FTP root.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ftp" + port)).FullName;
            // Starts the Python pyftpdlib module as an FTP server on loopback, with the given
            // user, password and folder; it is killed in finally.
            using (var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {port} -u user -P secret -d {dir}") { UseShellExecute = false, RedirectStandardError = true }))
            {
                try
                {
                    // Waits until the server accepts connections, so the first test does not fail
                    // only because the server is still starting.
                    WaitForPort(port);
                    OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
                    {
                        Page(frm, "xtraTabPageSetting3");
                        F<TextEdit>(frm, "txtHost").Text = "127.0.0.1";
                        F<TextEdit>(frm, "txtPort").Text = port.ToString();
                        F<TextEdit>(frm, "txtUserName").Text = "user";
                        F<TextEdit>(frm, "txtPwd").Text = "secret";
                        F<TextEdit>(frm, "txtDir").Text = "";
                        Click(frm, "btnFTPTest");
                        // The second test uses a wrong password. _messages[0] must then report
                        // success and _messages[1] failure, in click order.
                        F<TextEdit>(frm, "txtPwd").Text = "wrong";
                        Click(frm, "btnFTPTest");
                        Click(frm, "btnCancel");
                    });
                }
                finally
                {
                    server.Kill();
                }
            }
            Assert.StartsWith("FTP连接成功", _messages[0]);
            Assert.StartsWith("FTP连接失败", _messages[1]);
        }

        [Fact]
        public void ComTestReportsAPortThatCannotBeOpened()
        {
            OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
            {
                Page(frm, "tbpComSetting");
                // A device path that does not exist makes the port fail to open, and exactly one
                // error message is expected.
                F<ComboBoxEdit>(frm, "cmbComControllerPort").EditValue = "/dev/ttyNone";
                F<TextEdit>(frm, "txtCOMEndChars").Text = "0D0A";
                F<TextEdit>(frm, "txtComData").Text = "PING";
                Click(frm, "btnComTest");
                Click(frm, "btnCancel");
            });
            Assert.StartsWith("串口测试出错:", _messages.Single());
        }

        [Fact]
        public void VariablesAreDeletedAndADefaultOneOrADuplicateCodeIsRefused()
        {
            OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
            {
                Page(frm, "xtraTabPageVariables");
                var grid = F<GridControl>(frm, "gridGlobalVariable");
                Click(frm, "btnAddVariable");
                // The added variable is the grid's last row. The test types a code into it that
                // the list already holds.
                var code = grid.Columns["Code"].Index;
                var row = grid.RowCount - 1;
                grid.CurrentCell = grid[code, row];
                grid.BeginEdit(false);
                grid.EditingControl.Text = "LotBarCode";
                // The cell is marked dirty and the edit ended so the grid's validation runs. A
                // duplicate code leaves the cell null and raises the duplicate-code message.
                grid.NotifyCurrentCellDirty(true);
                grid.EndEdit();
                Assert.Null(grid[code, row].Value);
                // Row 0 is a default variable, so deleting it is refused with the second expected
                // message.
                grid.CurrentCell = grid[code, 0];
                Click(frm, "btnDeleteVariable");
                // Deleting the new row succeeds, so RowCount falls from row + 1 back to row.
                grid.CurrentCell = grid[code, row];
                Click(frm, "btnDeleteVariable");
                Assert.Equal(row, grid.RowCount);
                Click(frm, "btnCancel");
            });
            Assert.Equal(new[] { "检测变量Code重复", "无法删除默认检测参数" }, _messages);
        }

        [Fact]
        public void CancelAfterAddingAVariableLeavesAppSettingUnchanged()
        {
            // A serialized snapshot is taken before the dialog. After Cancel it must be equal, so
            // adding a variable must not reach AppSetting.Instance.
            var before = AppSetting.Instance.Serialize();
            OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
            {
                Page(frm, "xtraTabPageVariables");
                Click(frm, "btnAddVariable");
                Click(frm, "btnCancel");
            });
            Assert.Equal(before, AppSetting.Instance.Serialize());
        }

        [Fact]
        public void ProjectDialogShowsTheEnglishTexts()
        {
            // The language is switched before the dialog opens, so the dialog is built in English;
            // finally switches back to zh-CN.
            MultiLanguageManager.EntryInstance.ChangeLanguageResource("en-US", true);
            try
            {
                OnDialog<FrmProject>("biEditProject", frm =>
                {
                    Assert.Equal("Project", F<XtraTabPage>(frm, "xtraTabPageBase").Text);
                    Click(frm, "btnCancel");
                });
            }
            finally
            {
                MultiLanguageManager.EntryInstance.ChangeLanguageResource("zh-CN", true);
            }
        }

        [Fact]
        public void PasswordChangeIsRefusedOnAWrongOldPassword()
        {
            try
            {
                OnDialog<FrmGlobalSetting>("ambiGlobalSetting", frm =>
                {
                    Page(frm, "tbpgSecurity");
                    F<CheckEdit>(frm, "ckbEnablePassword").Checked = true;
                    void Change(string old, string password)
                    {
                        F<TextEdit>(frm, "txtOldPassword").Text = old;
                        F<TextEdit>(frm, "txtNewPassword").Text = password;
                        F<TextEdit>(frm, "txtConfirmPassword").Text = password;
                        Click(frm, "btnSaveSecuritySetting");
                    }

                    // Traced: an empty old password saves "first"; "wrong" is refused; "first"
                    // then saves "third". Each click raises one message, giving the three texts
                    // checked below.
                    Change("", "first");
                    Change("wrong", "second");
                    Change("first", "third");
                    Click(frm, "btnCancel");
                });
                Assert.Equal(new[] { "密码已保存", "原密码错误", "密码已保存" }, _messages);
                // PasswordEnabled stays set even though the dialog is cancelled, so the security
                // save applies without the dialog's OK.
                Assert.True(AppSetting.Instance.PasswordEnabled);
            }
            finally
            {
                // The hash is cleared and the password disabled, then saved, so later tests and
                // runs start without a password.
                AppSetting.Instance.PasswordHash = string.Empty;
                AppSetting.Instance.PasswordEnabled = false;
                AppSetting.Save();
            }
        }

        /// <summary>
        /// Binding to port 0 lets the operating system choose a free port; the listener is stopped
        /// so the FTP server can take that port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // Tries up to 100 connections, 100 ms apart (about 10 s). If none succeeds it returns
            // without error and leaves the failure to the steps that follow.
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
