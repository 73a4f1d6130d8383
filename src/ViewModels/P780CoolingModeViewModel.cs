/*
 * View model for the standard and full-speed windows that mirrors the hardware fan mode into a
 * P780 cooling model. Creation reads the mode and starts a 300 ms timer and a WMI thermal-mode
 * watcher. Each event rereads the mode, sets Mode and ModeText under a lock with a fresh time
 * stamp, and sends an analytics event tagged with supportFullSpeed 1. Only the custom, performance
 * and full fan modes are recognised; any other value leaves the model unchanged.
 */
using GarvoTia.Commons;
using GarvoTia.Model.P780CoolingMode;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Management;

namespace GarvoTia.ViewModels
{
    /// <summary>
    /// P780散热方案视图模型
    /// <para>用于MVVM</para>
    /// </summary>
    internal partial class P780CoolingModeViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string property)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(property));
            }
        }
        /// <summary>
        /// Stops the WMI watcher when the view model is finalized; the field stays null when the
        /// watcher was never created.
        /// </summary>
        ~P780CoolingModeViewModel()
        {
			if(thermalModeQuery != null)
				thermalModeQuery.Stop();
        }
        private ManagementEventWatcher thermalModeQuery = null;


        private GarvoTia.Model.P780CoolingMode.P780CoolingMode coolinModelData;

        public GarvoTia.Model.P780CoolingMode.P780CoolingMode CoolinModelData
        {
            get { return coolinModelData; }
            set { coolinModelData = value; RaisePropertyChanged("CoolinModelData"); }
        }

        //用来延时消失的模式文字的显示
        object lockModeText = new object();

        //创建实例时对操作进行初始化
        public P780CoolingModeViewModel()
        {
            initialize();
        }


        #region 风扇模式改变事件
        private void fanChangedWhater()
        {
            try
            {
                // A failure to subscribe, for example when the event class is absent from
                // ROOT\WMI, is logged with its HResult, and the mode is then read only once, at
                // creation.
                WqlEventQuery strlis = new WqlEventQuery("SELECT * FROM EVRITRA_GAMEZONE_THERMAL_MODE_EVENT");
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

        /// <summary>
        /// 初始化
        /// </summary>
        private void initialize()
        {
            // The model is created first, then the timer and watcher, so the callbacks never run
            // against a null model; a failed read leaves Mode as the new model set it.
            coolinModelData = new GarvoTia.Model.P780CoolingMode.P780CoolingMode();

            EnumCoolingMode mode = EnumCoolingMode.BestExperience;
            if (GetSmartFanMode(ref mode))
            {
                coolinModelData.Mode = mode;
                LogHelper.Info(string.Format("GetSmartFanMode mode = {0}", mode));
            }
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(300);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
            CoolingMethod.InitOther();
            fanChangedWhater();
        }

        /// <summary>
        ///	获取散热模式
        /// </summary>
        /// <returns>
        /// </returns>
        public bool GetSmartFanMode(ref EnumCoolingMode mode)
        {
            bool recRet = false;
            int ret = 0;

            // CUSTOM maps to BestExperience, PERFORMANCE to Performance and FULL to FullSpeed,
            // with IsShowTips true only for FULL. Any other value or a failed read returns false
            // and leaves mode and IsShowTips as they were.
            if (CoolingMethod.GetSmartFanMode(ref ret))
            {
                switch (ret)
                {
                    case (int)SMART_FAN_MODE.CUSTOM:
                        mode = EnumCoolingMode.BestExperience;
                        recRet = true;
                        IsShowTips = false;
                        break;
                    case (int)SMART_FAN_MODE.PERFORMANCE:
                        mode = EnumCoolingMode.Performance;
                        recRet = true;
                        IsShowTips = false;
                        break;
                    case (int)SMART_FAN_MODE.FULL:
                        mode = EnumCoolingMode.FullSpeed;
                        recRet = true;
                        IsShowTips = true;
                        break;
                    default:
                        recRet = false;
                        break;
                }
                LogHelper.Info(string.Format("GetSmartFanMode = {0}", ret));
            }
            return recRet;
        }
        //事件触发调用-执行的方法：
        private void fanChangedEvent(object sender, EventArrivedEventArgs e)
        {
            try
            {
                EnumCoolingMode mode = EnumCoolingMode.BestExperience;
                // Runs on a WMI worker thread. The mode is reread from the hardware, and nothing
                // changes when that read fails.
                if (GetSmartFanMode(ref mode))
                {
                    coolinModelData.Mode = mode;

                    // ModeText and its time stamp are set as a pair under lockModeText, so two
                    // events arriving close together cannot interleave their writes.
                    lock (lockModeText)
                    {
                        coolinModelData.ModeText = mode;
                        setModeTextTime = Environment.TickCount;
                    }
                    #region 大数据埋点
                    string modeStr = "be";
                    switch (mode)
                    {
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
                    // The codes be, bp and fs cover the three modes GetSmartFanMode can return,
                    // and supportFullSpeed is sent as 1 from this view model.
                    BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickModel, "mode", modeStr, "supportFullSpeed", "1");
                    #endregion
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> action)
        {
			// Unlike the string overload, a failure here, such as a lambda whose body is not a
			// member access, is logged instead of reaching the property setter.
			try
			{
				var propertyName = GetPropertyName(action);
				RaisePropertyChanged(propertyName);
			}
			catch (Exception ex)
			{
                LogHelper.Error(ex);
            }
        }

        private static string GetPropertyName<T>(Expression<Func<T>> action)
        {
            // Example: () => IsShowTips yields "IsShowTips".
            var expression = (MemberExpression)action.Body;
            var propertyName = expression.Member.Name;
            return propertyName;
        }
    }
}
