using GarvoTia.Commons;
using GarvoTia.Model;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Management;
using System.Windows.Threading;

namespace GarvoTia.ViewModels
{
    /// <summary>
    /// View model for the cooling-mode view: reads the fan mode once at construction, then follows
    /// firmware mode-change events through a WMI watcher.
    /// </summary>
    internal class P780CoolingModeViewModel : INotifyPropertyChanged
    {
        ManagementEventWatcher thermalModeQuery;

        DispatcherTimer timer;

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Stops the WMI watcher so no further events reach this instance once it is being
        /// finalized.
        /// </summary>
        ~P780CoolingModeViewModel()
        {
            if (thermalModeQuery != null)
            {
                thermalModeQuery.Stop();
            }
        }

        private P780CoolingMode coolinModelData;
        public P780CoolingMode CoolinModelData
        {
            get { return coolinModelData; }
            set
            {
                coolinModelData = value;
                RaisePropertyChanged("CoolinModelData");
            }
        }

        /// <summary>
        /// Tick count at which ModeText was last set; timer_Tick clears ModeText once 1800 ms have
        /// passed since this value.
        /// </summary>
        int setModeTextTime = Environment.TickCount;
        /// <summary>
        /// Guards ModeText and setModeTextTime together, so the timer never sees a new text paired
        /// with an old time.
        /// </summary>
        object lockModeText = new object();


        public P780CoolingModeViewModel()
        {
            initialize();
        }

        /// <summary>
        /// Raised on a WMI thread, not the dispatcher thread. It re-reads the mode from the
        /// firmware instead of reading it from the event payload.
        /// </summary>
        private void fanChangedEvent(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Starting value only; GetSmartFanMode overwrites it whenever it returns true.
                P780CoolingMode.EnumCoolingMode mode = P780CoolingMode.EnumCoolingMode.BestExperience;
                if (GetSmartFanMode(ref mode))
                {
                    coolinModelData.Mode = mode;

                    lock (lockModeText)
                    {
                        coolinModelData.ModeText = mode;
                        setModeTextTime = Environment.TickCount;
                    }
                    // Usage-statistics code for the mode; anything not matched below is reported
                    // as "be".
                    string modeItem = "be";
                    switch (mode)
                    {
                        case P780CoolingMode.EnumCoolingMode.BestExperience:
                            modeItem = "be";
                            break;
                        case P780CoolingMode.EnumCoolingMode.FullSpeed:
                            modeItem = "fs";
                            break;
                        case P780CoolingMode.EnumCoolingMode.Performance:
                            modeItem = "bp";
                            break;
                        default:
                            break;
                    }

                    BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickModel,
                    "mode", modeItem, "GarvoTia");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        /// <summary>
        /// Subscribes to the firmware thermal-mode event in ROOT\WMI. On failure the error and
        /// HResult are logged and the view still runs without live updates.
        /// </summary>
        private void fanChangedWhater()
        {
            try
            {
                WqlEventQuery query = new WqlEventQuery(@"SELECT * FROM EVRITRA_GAMEZONE_THERMAL_MODE_EVENT");
                thermalModeQuery = new ManagementEventWatcher(new ManagementScope(@"ROOT\WMI"), query);
                thermalModeQuery.EventArrived += new EventArrivedEventHandler(fanChangedEvent);
                thermalModeQuery.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                LogHelper.Info(string.Format("ex.HResult = {0}", ex.HResult));
            }
        }

        /// <summary>
        /// Order matters: the model must exist before the first mode read, and the watcher starts
        /// last so an early event finds coolinModelData set.
        /// </summary>
        private void initialize()
        {
            coolinModelData = new P780CoolingMode();

            P780CoolingMode.EnumCoolingMode mode = P780CoolingMode.EnumCoolingMode.BestExperience;
            if (GetSmartFanMode(ref mode))
            {
                coolinModelData.Mode = mode;
                LogHelper.Info(string.Format("GetSmartFanMode mode = {0}", mode));
            }

            // The timer is set up here but never started in this class, so timer_Tick runs only if
            // something calls Start.
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(300);
            timer.Tick += new EventHandler(timer_Tick);

            CoolingMethod.InitOther();
            fanChangedWhater();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Subtraction of two TickCount values stays correct across the int wrap. Example: set
            // at 1000, checked at 2900, giving 1900 > 1800, so the text is cleared.
            if (coolinModelData.ModeText != P780CoolingMode.EnumCoolingMode.None &&
                        Environment.TickCount - setModeTextTime > 1800)
            {
                coolinModelData.ModeText = P780CoolingMode.EnumCoolingMode.None;
            }
        }

        private bool isShowTips;
        public bool IsShowTips
        {
            get { return isShowTips; }
            set
            {
                isShowTips = value;
                RaisePropertyChanged(() => IsShowTips);
            }
        }

        /// <summary>
        /// Maps the firmware code to the enum: 2 is BestExperience, 3 is Performance, 4 is
        /// FullSpeed. Any other code returns false and leaves emMode and IsShowTips unchanged. The
        /// tip is shown only for FullSpeed.
        /// </summary>
        public bool GetSmartFanMode(ref P780CoolingMode.EnumCoolingMode emMode)
        {
            bool ret = false;
            int mode = 0;
            if (CoolingMethod.GetSmartFanMode(ref mode))
            {
                switch (mode)
                {
                    case 2:
                        emMode = P780CoolingMode.EnumCoolingMode.BestExperience;
                        ret = true;
                        IsShowTips = false;
                        break;
                    case 3:
                        emMode = P780CoolingMode.EnumCoolingMode.Performance;
                        ret = true;
                        IsShowTips = false;
                        break;
                    case 4:
                        emMode = P780CoolingMode.EnumCoolingMode.FullSpeed;
                        ret = true;
                        IsShowTips = true;
                        break;
                    default:
                        ret = false;
                        break;
                }
                LogHelper.Info(string.Format("GetSmartFanMode = {0}", mode));
            }
            return ret;
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> action)
        {
            var propertyName = GetPropertyName(action);
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// The lambda body must be a plain member access such as () =&gt; IsShowTips; any other
        /// expression throws InvalidCastException.
        /// </summary>
        private static string GetPropertyName<T>(Expression<Func<T>> action)
        {
            var expression = (MemberExpression)action.Body;
            var propertyName = expression.Member.Name;
            return propertyName;
        }
    }
}
