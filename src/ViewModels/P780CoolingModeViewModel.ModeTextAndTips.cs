/*
 * Clears the cooling mode's ModeText on a timer and exposes a tips flag for binding. Each tick
 * checks how long ModeText has held a value and sets it back to None after more than 1800 ms.
 * IsShowTips raises its notification through the class's expression-based RaisePropertyChanged.
 */
using GarvoTia.Commons;
using GarvoTia.Model.P780CoolingMode;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Management;
using System.Windows.Threading;

namespace GarvoTia.ViewModels
{
    internal partial class P780CoolingModeViewModel : INotifyPropertyChanged
    {
        DispatcherTimer timer;

        /// <summary>
        /// Holds a millisecond tick count and starts with the time this instance was created; ticks
        /// measure elapsed time from this value.
        /// </summary>
        int setModeTextTime = Environment.TickCount;

        private void timer_Tick(object sender, EventArgs e)
        {
            // Example: with setModeTextTime at 10000, a tick at 11700 leaves the text alone (1700
            // ms), while a tick at 11900 (1900 ms) resets ModeText to None.
            if (coolinModelData.ModeText != EnumCoolingMode.None &&
                        Environment.TickCount - setModeTextTime > 1800)
            {
                coolinModelData.ModeText = EnumCoolingMode.None;
            }
        }

        private bool isShowTips;
        public bool IsShowTips
        {
            get { return isShowTips; }
            set
            {
                isShowTips = value;
                // The lambda identifies the property by expression, so the raised name follows
                // IsShowTips if it is renamed.
                RaisePropertyChanged(() => IsShowTips);
            }
        }
    }
}
