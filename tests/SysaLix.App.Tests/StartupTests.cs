/*
 * Builds the main window once for every test class in the "MainWindow" collection, following the
 * same steps as the application's Program. It reads the plugin types from Program's private static
 * field, calls Startup.Init, then creates FrmMain and its handle; Dispose undoes this in reverse
 * order. StartupTests then checks the state after start, adding and deleting an algorithm tool
 * through the ribbon, and scanner reports reaching the bar code field. All of these read the
 * window's private controls through Field.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SysaLix.AfterDieCuttingInspectionSystem;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
using SysaLix.BarCodeScanner;
using SysaLix.EVSLib;
using SysaLix.EVSLib.Common;
using SysaLix.EVSLib.Settings;
using SysaLix.PluginCore;
using Xunit;

namespace SysaLix.App.Tests
{
    /// <summary>
    /// The main window is built once, as Program.Main builds it.
    /// </summary>
    public class MainWindowFixture : IDisposable
    {
        public MainWindowFixture()
        {
            var program = typeof(FrmMain).Assembly.GetType("SysaLix.AfterDieCuttingInspectionSystem.Program");
            // The plugin list is taken from Program's non-public static field, so startup uses the
            // same types. It is kept for Uninit in Dispose.
            PluginTypes = (Type[])program.GetField("PluginTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Startup.Init(PluginTypes);
            Form = new FrmMain();
            // Results reach the window through BeginInvoke, which needs its handle, as Application.Run creates it.
            _ = Form.Handle;
        }

        public Type[] PluginTypes { get; }

        public FrmMain Form { get; }

        /// <summary>
        /// Reads a non-public instance field of FrmMain by name; an unknown name gives a null
        /// FieldInfo and then a NullReferenceException.
        /// </summary>
        public T Field<T>(string name)
        {
            return (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            // The form is disposed before Uninit, the reverse of the order of construction.
            Form.Dispose();
            Startup.Uninit(PluginTypes);
        }
    }

    /// <summary>
    /// Classes marked [Collection("MainWindow")] share one MainWindowFixture instance, and xUnit
    /// does not run them in parallel with each other.
    /// </summary>
    [CollectionDefinition("MainWindow")]
    public class MainWindowCollection : ICollectionFixture<MainWindowFixture>
    {
    }

    [Collection("MainWindow")]
    public class StartupTests
    {
        private readonly MainWindowFixture _fixture;

        public StartupTests(MainWindowFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void StartLoadsSettingsLastProjectAndShowsStates()
        {
            Assert.Equal("Default", ProjectManager.CurrentProject.Name);
            // The device settings are expected to list two cameras.
            Assert.Equal(2, SettingManager.DeviceSetting.Cameras);
            Assert.NotNull(ProjectManager.CurrentProject.GetImageProcessFlow(1).Camera);
            Assert.Equal(DeviceState.JackerUpper.GetDescription<DeviceState>(), _fixture.Field<Label>("label1").Text);
            Assert.Equal(DeviceState.Ng.GetDescription<DeviceState>(), _fixture.Field<Label>("label8").Text);
            Assert.StartsWith("V1.0.0", _fixture.Field<BarStaticItem>("biVersion").Caption);
            Assert.Equal("联机模式", _fixture.Field<BarStaticItem>("barOfflineMode").Caption);
        }

        [Fact]
        public void AToolAddedWithT101SelectedLandsInCcd1()
        {
            var tiles = _fixture.Form.CurrentTileControl;
            // Selects the tile tagged "101" in the first group. Adding a tool then appends "102"
            // after it in flow 0, and deleting brings the flow back to just "101".
            tiles.SelectedItem = tiles.Groups[0].Items.Single(x => (string)x.Tag == "101");
            _fixture.Field<BarButtonItem>("biAlgorithmToolAdd").PerformClick();
            Assert.Equal(new[] { "101", "102" }, ProjectManager.CurrentProject.GetImageProcessFlow(0).AlgorithmTools.Select(x => x.Id));
            _fixture.Field<BarButtonItem>("bbAlgorithmToolDelete").PerformClick();
            Assert.Equal(new[] { "101" }, ProjectManager.CurrentProject.GetImageProcessFlow(0).AlgorithmTools.Select(x => x.Id));
        }

        /// <summary>
        /// Types text as a keyboard-type scanner does: one 8-byte report per key press and one
        /// for its release (modifier, reserved, key code), then Enter.
        /// </summary>
        private static void Scan(string text)
        {
            foreach (var c in text + "\n")
            {
                // Traced: newline gives 0x28 and '0' gives 0x27. '1' to '9' give 0x1E onward, so
                // '2' is 0x1F. Letters count from 0x04 at 'a', so 'b' is 0x05, whatever their
                // case.
                var key = c == '\n' ? 0x28 : char.IsDigit(c) ? (c == '0' ? 0x27 : 0x1E + c - '1') : 0x04 + char.ToLowerInvariant(c) - 'a';
                // The first byte is 0x02 for an uppercase letter and 0 otherwise; the key code
                // goes in the third byte. The all-zero report that follows is the release.
                BarCodeManager.Scanner.OnReport(new byte[] { (byte)(char.IsUpper(c) ? 0x02 : 0), 0, (byte)key, 0, 0, 0, 0, 0 }, 8);
                BarCodeManager.Scanner.OnReport(new byte[8], 8);
            }
        }

        [Fact]
        public void ScannedCodesFillTheBarCodeFieldUnlessTheyBreakTheLengthRule()
        {
            // Both values are kept so finally can restore them and call Init again.
            var listening = AppSetting.Instance.ApplicationStarupListening;
            var setting = AppSetting.Instance.BarCodeSetting;
            var barCode = _fixture.Field<BarEditItem>("beiBarCode");
            // The scanner and rules of 全局设置's 扫码配置 page.
            AppSetting.Instance.BarCodeSetting = new BarCodeSetting
            {
                NeedToVerifyWorkpieceBarCode = true,
                Scanner = new ScannerInfo { VenderId = 0x0C2E, ProductId = 0x0B61 },
                Rules = new[] { new LengthRule { MinLength = 3, MaxLength = 4 } },
            };
            AppSetting.Instance.ApplicationStarupListening = true;
            try
            {
                // Init runs after the settings change, so the manager uses this scanner and the
                // length rule.
                BarCodeManager.Init();
                // "Ab12" has 4 characters, within 3 to 4, so it fills the field. "Ab123" has 5, so
                // it is reported in lbMessage and the field keeps "Ab12".
                Scan("Ab12");
                DetectionTests.WaitFor(() => Equals(barCode.EditValue, "Ab12"));
                Scan("Ab123");
                DetectionTests.WaitFor(() => _fixture.Field<ListBox>("lbMessage").Items.Cast<string>().Any(x => x.EndsWith("条码Ab123不符合条码规则")));
                Assert.Equal("Ab12", barCode.EditValue);
            }
            finally
            {
                AppSetting.Instance.ApplicationStarupListening = listening;
                AppSetting.Instance.BarCodeSetting = setting;
                BarCodeManager.Init();
            }
        }
    }
}
