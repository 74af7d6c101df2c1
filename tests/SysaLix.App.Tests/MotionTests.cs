/*
 * Drives the simulated motion card through its inputs and axis commands, then checks how the main
 * window and the card react. A reset held long enough homes the transfer axis and shows the device
 * as idle. A short press leaves the axis where it was, and so does a reset with material present.
 * A monitored axis raises position and status events while it moves and homes, and status bits
 * decode into error statuses. Each reset test first moves axis 0 to 50, so homing shows as a
 * return to 0. All tests share the card instance and the fixture's main window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SysaLix.AfterDieCuttingInspectionSystem.Setting;
using SysaLix.MotionControl;
using SysaLix.ZMotion;
using Xunit;

namespace SysaLix.App.Tests
{
    /// <summary>
    /// The reset button and the material sensor are inputs of the simulated motion card; the
    /// transfer axis (axis 0 of the device settings) homes backward onto its home switch.
    /// </summary>
    [Collection("MainWindow")]
    public class MotionTests
    {
        private readonly MainWindowFixture _fixture;

        public MotionTests(MainWindowFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Every access returns the same ZMotionInterface.Instance, so an axis position left by one
        /// test is seen by the next; each test therefore sets its own start position.
        /// </summary>
        private static ZMotionInterface Card => ZMotionInterface.Instance;

        /// <summary>
        /// Returns the position GetAxisDPos reports for the axis. The asserts read it to tell a
        /// homed axis (near 0) from one left at 50.
        /// </summary>
        private static float Position(int axis)
        {
            Card.GetAxisDPos(axis, out var position);
            return position;
        }

        /// <summary>
        /// Polls done every 50 ms while pumping window messages, so work the main window posts to
        /// this thread can run. A timeout returns false rather than throwing, which the caller's
        /// Assert reports. With done fixed to false, it acts as a message-pumping sleep of
        /// timeoutMs.
        /// </summary>
        private static bool WaitFor(Func<bool> done, int timeoutMs)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        private static void MoveTransferAxisAway()
        {
            // After this move, a homing run is visible as Position(0) dropping from 50 to near 0.
            Assert.True(Card.MoveAbs(0, 50));
            Assert.True(WaitFor(() => Card.GetAxisIsIdle(0, out var idle) && idle, 5000));
        }

        /// <summary>
        /// Holds the simulated input high for ms while still pumping messages, then releases it, so
        /// the window sees a press of that length.
        /// </summary>
        private static void Press(int port, int ms)
        {
            ZMCAux.SetSimulatedInput(port, true);
            WaitFor(() => false, ms);
            ZMCAux.SetSimulatedInput(port, false);
        }

        [Fact]
        public void ResetHeldThreeSecondsHomesTheAxesAndShowsIdle()
        {
            MoveTransferAxisAway();
            // 3600 ms is longer than the three seconds the test name asks for, leaving a margin
            // for polling gaps.
            Press(SettingManager.DeviceSetting.InputPort4ResetDevice, 3600);
            Assert.True(WaitFor(() => Math.Abs(Position(0)) < 0.01, 5000));
            // The idle state is the button tagged "0" in pnlDeviceState; the test treats
            // ImageIndex 1 as that button being shown active.
            var idleButton = _fixture.Field<Panel>("pnlDeviceState").Controls.OfType<Button>().Single(x => x.Tag.ToString() == "0");
            Assert.True(WaitFor(() => idleButton.ImageIndex == 1, 2000));
        }

        [Fact]
        public void ShortPressDoesNothing()
        {
            MoveTransferAxisAway();
            // 1000 ms is under three seconds. The following 3 s wait gives any homing time to
            // start before the axis is checked to still be at 50 to two decimals.
            Press(SettingManager.DeviceSetting.InputPort4ResetDevice, 1000);
            WaitFor(() => false, 3000);
            Assert.Equal(50, Position(0), 2);
        }

        [Fact]
        public void ResetWithMaterialPresentIsRefused()
        {
            MoveTransferAxisAway();
            // Material-ready is raised before reset. Both inputs are dropped in finally even if an
            // assert fails, so later tests do not start with material present or reset held.
            ZMCAux.SetSimulatedInput(SettingManager.DeviceSetting.InputPort4MaterialReady, true);
            try
            {
                ZMCAux.SetSimulatedInput(SettingManager.DeviceSetting.InputPort4ResetDevice, true);
                Form box = null;
                // Waits up to 6 s for the prompt form with this title. The form is closed through
                // Invoke so the close runs on the form's own thread.
                Assert.True(WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "提示信息")) != null, 6000));
                box.Invoke(new Action(box.Close));
                Assert.Equal(50, Position(0), 2);
            }
            finally
            {
                ZMCAux.SetSimulatedInput(SettingManager.DeviceSetting.InputPort4ResetDevice, false);
                ZMCAux.SetSimulatedInput(SettingManager.DeviceSetting.InputPort4MaterialReady, false);
            }
        }

        [Fact]
        public void MonitoringRaisesPositionAndStatusEventsWhileTheAxisMoves()
        {
            // Axis 5 gets its own units, speeds and DatumIn of 20, so this test leaves the
            // transfer axis 0 alone.
            var axis = new Axis(5) { Units = 1000, Speed = 100, Accel = 1000, CreepSpeed = 10, MaxSpeed = 1000000, DatumIn = 20 };
            Card.SetAxisInfo(axis);
            var positions = new List<float>();
            var statuses = new List<int>();
            // Both lists are touched only under their lock, both in the handlers and in the final
            // asserts.
            axis.AxisDataChangedHandler += (s, e) =>
            {
                if (e.Valid && e.Type == AxisDataType.Position) lock (positions) positions.Add(e.DValue);
            };
            axis.AxisStatusChangedHandler += (s, e) => { lock (statuses) statuses.Add(e.NewStatus); };
            // Monitoring starts before the first move so no event is missed. It is stopped in
            // finally so the axis stops raising events even when a wait fails.
            axis.StartMonitoring();
            try
            {
                Assert.True(Card.MoveAbs(5, 20));
                Assert.True(WaitFor(() => Card.GetAxisIsIdle(5, out var idle) && idle, 5000));
                Assert.True(Card.Datum(5, DatumMode.BackwardToDatum));
                // A last status of 0 after idle is taken as homing having finished.
                Assert.True(WaitFor(() => Card.GetAxisIsIdle(5, out var idle) && idle && statuses.LastOrDefault() == 0, 5000));
            }
            finally
            {
                axis.StopMonitoring();
            }
            // A position strictly between 1 and 19 proves an event fired during travel, not only
            // at the end points 0 and 20.
            lock (positions) Assert.Contains(positions, x => x > 1 && x < 19);
            // Bit 6 is the bit the next test decodes as 找原点中, so this proves the homing state was
            // reported.
            lock (statuses) Assert.Contains(1 << 6, statuses);
        }

        [Fact]
        public void ErrorStatusesAreDecodedFromTheStatusBits()
        {
            // Four set bits (0, 4, 6 and 13) yield just two statuses, in this order, so some set
            // bits decode to nothing. The value -1, with every bit set, is expected to decode to
            // an empty list.
            Assert.Equal(new[] { AxisErrorStatus.正向硬限位, AxisErrorStatus.找原点中 }, Axis.GetAxisErrorStatuses(1 | (1 << 4) | (1 << 6) | (1 << 13)));
            Assert.Empty(Axis.GetAxisErrorStatuses(-1));
        }
    }
}
