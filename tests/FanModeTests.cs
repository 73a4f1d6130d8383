/*
 * Drives the cooling view models and CoolingMethod against the firmware fan mode: each test first
 * sets the mode through SetSmartFanMode, then builds a view model or queries CoolingMethod and
 * checks what it reports. The view model tests read the mode the constructor picks up and whether
 * the tips flag is raised. One test calls the private fan-change handler by reflection and pumps
 * the dispatcher to see the mode-change mark cleared. Support detection is driven by two
 * environment variables that each case sets and then clears.
 */
using System;
using System.Reflection;
using System.Windows.Threading;
using GarvoTia.Commons;
using GarvoTia.ViewModels;
using Xunit;
using P780Mode = GarvoTia.Model.P780CoolingMode.EnumCoolingMode;

// The firmware stand-in holds one mode for the whole process, and its support values come from
// the environment: these tests must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarvoTia.Tests
{
    public class FanModeTests
    {
        /// <summary>
        /// Each row pairs a firmware mode with the P780 mode expected at start, and only the FULL
        /// row expects the tips flag.
        /// </summary>
        [Theory]
        [InlineData(SMART_FAN_MODE.PERFORMANCE, P780Mode.Performance, false)]
        [InlineData(SMART_FAN_MODE.FULL, P780Mode.FullSpeed, true)]
        [InlineData(SMART_FAN_MODE.QUIET, P780Mode.BestExperience, false)]
        public void P780ViewModelShowsFirmwareModeAtStart(SMART_FAN_MODE firmware, P780Mode shown, bool tips)
        {
            // The set must succeed first, because the constructor reads the firmware mode placed
            // here.
            Assert.True(CoolingMethod.SetSmartFanMode(firmware));

            var viewModel = new P780CoolingModeViewModel();

            Assert.Equal(shown, viewModel.CoolinModelData.Mode);
            Assert.Equal(tips, viewModel.IsShowTips);
        }

        /// <summary>
        /// The ALL view model's mode is compared by its ToString name, so these strings must match
        /// the enum member names exactly as they stand. CUSTOM is expected to show as
        /// BestExperience.
        /// </summary>
        [Theory]
        [InlineData(SMART_FAN_MODE.QUIET, "Quite", false)]
        [InlineData(SMART_FAN_MODE.CUSTOM, "BestExperience", false)]
        [InlineData(SMART_FAN_MODE.FULL, "FullSpeed", true)]
        public void AllViewModelShowsFirmwareModeAtStart(SMART_FAN_MODE firmware, string shown, bool tips)
        {
            Assert.True(CoolingMethod.SetSmartFanMode(firmware));

            var viewModel = new ALLCoolingModeViewModel();

            Assert.Equal(shown, viewModel.CoolinModelData.Mode.ToString());
            Assert.Equal(tips, viewModel.IsShowTips);
        }

        [Fact]
        public void AllViewModelClearsModeChangeMarkAfterAWhile()
        {
            Assert.True(CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.PERFORMANCE));
            var viewModel = new ALLCoolingModeViewModel();

            // WMI raises no firmware event here, so the watcher's handler is called as it would be.
            typeof(ALLCoolingModeViewModel).GetMethod("fanChangedEvent", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, new object[] { null, null });
            // Straight after the handler runs, the mark shows the current Performance mode, and
            // the wait below expects it to clear.
            Assert.Equal("Performance", viewModel.CoolinModelData.ModeText.ToString());

            // Pumps this thread's dispatcher for 2.5 seconds instead of sleeping, so timers or
            // queued work the view model placed on it can run before the check. The tick sets
            // Continue to false, which ends PushFrame.
            var frame = new DispatcherFrame();
            var stop = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(2500) };
            stop.Tick += (sender, e) => frame.Continue = false;
            stop.Start();
            Dispatcher.PushFrame(frame);

            Assert.Equal("None", viewModel.CoolinModelData.ModeText.ToString());
        }

        [Fact]
        public void SetSmartFanModeReachesFirmwareAndReportsRefusal()
        {
            int mode = 0;
            Assert.True(CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.PERFORMANCE));
            Assert.True(CoolingMethod.GetSmartFanMode(ref mode));
            Assert.Equal((int)SMART_FAN_MODE.PERFORMANCE, mode);

            // The cast value 7 is expected to be refused: the call returns false, and the mode
            // read back afterwards is still PERFORMANCE.
            Assert.False(CoolingMethod.SetSmartFanMode((SMART_FAN_MODE)7));
            Assert.True(CoolingMethod.GetSmartFanMode(ref mode));
            Assert.Equal((int)SMART_FAN_MODE.PERFORMANCE, mode);
        }

        /// <summary>
        /// A thermal value of 14 is binary 1110, which sets bits one to three and passes. A value
        /// of 6 is 0110, which lacks bit three and fails. With smart fan support at 0, the mode
        /// bits do not matter.
        /// </summary>
        [Theory]
        [InlineData("1", "14", true)]
        [InlineData("1", "6", false)]
        [InlineData("0", "14", false)]
        public void IsSupportCoolingNeedsSmartFanAndModeBitsOneToThree(string smartFan, string thermalModes, bool supported)
        {
            Environment.SetEnvironmentVariable("GAMESETTINGS_SMFAN_SUPPORT", smartFan);
            Environment.SetEnvironmentVariable("GAMESETTINGS_THERMAL_MODES", thermalModes);
            // The finally block clears both variables so later tests, which run one at a time, see
            // no leftover support values.
            try
            {
                Assert.Equal(supported, CoolingMethod.IsSupportCooling());
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAMESETTINGS_SMFAN_SUPPORT", null);
                Environment.SetEnvironmentVariable("GAMESETTINGS_THERMAL_MODES", null);
            }
        }
    }
}
