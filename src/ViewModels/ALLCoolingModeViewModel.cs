/*
 * Keeps a cooling model in step with the hardware fan mode for the special window. At creation it
 * reads the current mode and starts a 300 ms timer and a WMI watcher. Each thermal-mode event
 * rereads the mode, stores it in Mode and ModeText with a fresh tick stamp, and sends an analytics
 * event; the timer clears ModeText about 1.8 seconds later. It maps the quiet fan mode as well,
 * and IsShowTips is true only at full speed.
 */
using GarvoTia.Commons;
using static GarvoTia.Model.ALLCoolingMode;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Management;

namespace GarvoTia.ViewModels
{
    internal class ALLCoolingModeViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        /// <summary>
        /// Stops the WMI watcher when the view model is finalized; the null check covers a watcher
        /// that was never created.
        /// </summary>
        ~ALLCoolingModeViewModel()
        {
            if (thermalModeQuery != null)
                thermalModeQuery.Stop();
        }
        private ManagementEventWatcher thermalModeQuery = null;

        private GarvoTia.Model.ALLCoolingMode coolinModelData;

        public GarvoTia.Model.ALLCoolingMode CoolinModelData
        {
            get { return coolinModelData; }
            set { coolinModelData = value; RaisePropertyChanged("CoolinModelData"); }
        }

        //用来延时消失的模式文字的显示
        int setModeTextTime = Environment.TickCount;
        /// <summary>
        /// Guards ModeText and setModeTextTime as a pair, since WMI raises EventArrived on a thread
        /// other than the UI thread.
        /// </summary>
        object lockModeText = new object();

        //创建实例时对操作进行初始化
        public ALLCoolingModeViewModel()
        {
            initialize();
        }
        //事件触发调用-执行的方法：
        private void fanChangedEvent(object sender, EventArrivedEventArgs e)
        {
            // The mode is reread from the hardware rather than taken from the event, and nothing
            // changes when that read fails or returns an unknown value.
            try
            {
                EnumCoolingMode mode = EnumCoolingMode.BestExperience;
                if (GetSmartFanMode(ref mode))
                {
                    coolinModelData.Mode = mode;

                    lock (lockModeText)
                    {
                        coolinModelData.ModeText = mode;
                        setModeTextTime = Environment.TickCount;
                    }

                    #region 大数据埋点
                    // Quite gives ls, BestExperience be, Performance bp and FullSpeed fs; these
                    // are the only modes GetSmartFanMode returns on success, so the initial be is
                    // always replaced.
                    string modeStr = "be";
                    switch (mode)
                    {
                        case EnumCoolingMode.Quite:
                            modeStr = "ls";
                            break;
                        case EnumCoolingMode.BestExperience:
                            modeStr = "be";
                            break;
                        case EnumCoolingMode.Performance:
                            modeStr = "bp";
                            break;
                        case EnumCoolingMode.FullSpeed:
                            modeStr = "fs";
                            break;
                        default:
                            break;
                    }
                    BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickModel, "mode", modeStr, "GarvoTia");
                    #endregion
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        #region 风扇模式改变事件
        private void fanChangedWhater()
        {
            try
            {
                WqlEventQuery strlis = new WqlEventQuery("SELECT * FROM EVRITRA_GAMEZONE_THERMAL_MODE_EVENT");
                // If the event class or the ROOT\WMI namespace cannot be used, the exception is
                // logged with its HResult and the mode is only read once, at creation.
                thermalModeQuery = new ManagementEventWatcher(new ManagementScope("ROOT\\WMI"), strlis);
                thermalModeQuery.EventArrived += new EventArrivedEventHandler(fanChangedEvent);
                thermalModeQuery.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                LogHelper.Info(string.Format("ex.HResult = {0}", ex.HResult));
            }
        }
        #endregion

        //实例化系统的持久化属性
        private void initialize()
        {
            // The model exists before the timer and watcher start, so neither callback sees a null
            // model; if the read fails, Mode keeps the new model's own value.
            coolinModelData = new GarvoTia.Model.ALLCoolingMode();

            EnumCoolingMode mode = EnumCoolingMode.BestExperience;
            if (GetSmartFanMode(ref mode))
            {
                coolinModelData.Mode = mode;
                LogHelper.Info(string.Format("GetSmartFanMode mode = {0}", mode));
            }

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(300);
            timer.Tick += timer_Tick;
            timer.Start();
            CoolingMethod.InitOther();
            fanChangedWhater();
        }

        private void timer_Tick(object sender, EventArgs e)
        {

            // Example: an event at tick count 10000 sets ModeText, and the first tick after 11800,
            // at most 300 ms later, resets it to None.
            if (coolinModelData.ModeText != EnumCoolingMode.None
                && Environment.TickCount - setModeTextTime > 1800)
            {
                coolinModelData.ModeText = EnumCoolingMode.None;
            }
        }

        private DispatcherTimer timer;

        private bool isShowTips;
        public bool IsShowTips
        {
            get { return isShowTips; }
            set
            {
                isShowTips = value;
                this.RaisePropertyChanged(() => IsShowTips);
            }
        }
        /// <summary>
        /// 获取散热模式
        /// </summary>
        /// <returns></returns>
        public bool GetSmartFanMode(ref EnumCoolingMode emMode)
        {
            // QUIET maps to Quite, CUSTOM to BestExperience, PERFORMANCE to Performance and FULL
            // to FullSpeed, with IsShowTips true only for FULL. A failed read or any other value
            // returns false and leaves emMode and IsShowTips untouched.
            bool recRet = false;
            int mode = 0;
            if (CoolingMethod.GetSmartFanMode(ref mode))
            {
                switch (mode)
                {
                    case (int)SMART_FAN_MODE.QUIET:
                        emMode = EnumCoolingMode.Quite;
                        recRet = true;
                        IsShowTips = false;
                        break;
                    case (int)SMART_FAN_MODE.CUSTOM:
                        emMode = EnumCoolingMode.BestExperience;
                        recRet = true;
                        IsShowTips = false;
                        break;
                    case (int)SMART_FAN_MODE.PERFORMANCE:
                        emMode = EnumCoolingMode.Performance;
                        recRet = true;
                        IsShowTips = false;
                        break;
                    case (int)SMART_FAN_MODE.FULL:
                        emMode = EnumCoolingMode.FullSpeed;
                        recRet = true;
                        IsShowTips = true;
                        break;
                    default:
                        recRet = false;
                        break;
                }
                LogHelper.Info(string.Format("GetSmartFanMode = {0}", mode));
            }
            return recRet;
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> action)
        {
            var propertyName = GetPropertyName(action);
            RaisePropertyChanged(propertyName);
        }

        private static string GetPropertyName<T>(Expression<Func<T>> action)
        {
            // Expects a member-access body such as () => IsShowTips, which gives "IsShowTips"; any
            // other body throws InvalidCastException, and nothing in this class catches it.
            var expression = (MemberExpression)action.Body;
            var propertyName = expression.Member.Name;
            return propertyName;
        }
    }
}
