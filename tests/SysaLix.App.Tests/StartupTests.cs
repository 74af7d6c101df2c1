using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SysaLix.AfterDieCuttingInspectionSystem;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.AfterDieCuttingInspectionSystem.Tools;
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
            PluginTypes = (Type[])program.GetField("PluginTypes", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Startup.Init(PluginTypes);
            Form = new FrmMain();
        }

        public Type[] PluginTypes { get; }

        public FrmMain Form { get; }

        public T Field<T>(string name)
        {
            return (T)typeof(FrmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public void Dispose()
        {
            Form.Dispose();
            Startup.Uninit(PluginTypes);
        }
    }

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
            Assert.Equal(2, SettingManager.DeviceSetting.Cameras);
            Assert.NotNull(ProjectManager.CurrentProject.GetImageProcessFlow(1).Camera);
            Assert.Equal(DeviceState.JackerUpper.GetDescription<DeviceState>(), _fixture.Field<Label>("label1").Text);
            Assert.Equal(DeviceState.Ng.GetDescription<DeviceState>(), _fixture.Field<Label>("label8").Text);
            Assert.StartsWith("V1.0.0", _fixture.Field<BarStaticItem>("biVersion").Caption);
            Assert.Equal("联机模式", _fixture.Field<BarStaticItem>("barOfflineMode").Caption);
        }

        [Fact]
        public void WorkerThreadCountIsDerivedFromTheCoresAndSaved()
        {
            var expected = AppSetting.Instance.WorkerThreadCount;
            Assert.InRange(expected, 1, Environment.ProcessorCount);
            var saved = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings", "AppSetting.json"));
            Assert.Contains($"\"WorkerThreadCount\": {expected}", saved);
        }

        [Fact]
        public void SelectedCcdIndexFallsBackToTheToolThenTheCameraCount()
        {
            var selected = typeof(FrmMain).GetProperty("SelectedCcdIndex", BindingFlags.NonPublic | BindingFlags.Instance);
            var toolId = typeof(FrmMain).GetField("_selectedAlgorithmToolId", BindingFlags.NonPublic | BindingFlags.Instance);
            var form = _fixture.Form;
            Assert.Equal(2, selected.GetValue(form));
            form.CurrentCcdIndex = 99;
            toolId.SetValue(form, "312");
            Assert.Equal(3, selected.GetValue(form));
            toolId.SetValue(form, null);
            Assert.Equal(2, selected.GetValue(form));
            form.CurrentCcdIndex = 1;
            Assert.Equal(1, selected.GetValue(form));
            form.CurrentCcdIndex = 2;
        }
    }
}
