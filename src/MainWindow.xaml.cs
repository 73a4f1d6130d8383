/*
 * Standard cooling window that binds to a P780 view model, reports its starting mode for
 * analytics, and switches between Best Experience and Performance by writing the fan mode to the
 * hardware. Once it has a native handle it hooks the message loop, which is how messages forwarded
 * by a later app instance arrive. ShowWin brings it to the front and PCMExit ends every process
 * named GarvoTia.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarvoTia.Model.P780CoolingMode;
using GarvoTia.Commons;
using System.Windows.Interop;
using GarvoTia.ViewModels;

namespace GarvoTia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        private P780CoolingModeViewModel CoolingModeVM;
        public MainWindow()
        {
            LogHelper.Info("MainWindow  start");
            // Any exception, including one from InitializeComponent, is only logged, so the
            // constructor always returns and App still shows the window.
            try
            {
                InitializeComponent();
                CoolingModeVM = new P780CoolingModeViewModel();
                this.DataContext = CoolingModeVM;
                #region 大数据埋点
                BigDataMethod.Init();
                if(CoolingModeVM != null)
                {
                    SendBigDataMessage(CoolingModeVM.CoolinModelData.Mode);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        #region 大数据埋点
        /// <summary>
        /// Analytics code per mode: BestExperience gives be, Performance bp, FullSpeed fs and any
        /// other mode the string null; supportFullSpeed is always reported as 0 from this window.
        /// </summary>
        private void SendBigDataMessage(EnumCoolingMode mode)
        {
            string modeStr = "be";
            if (mode == EnumCoolingMode.BestExperience)
            {
                modeStr = "be";
            }
            else if (mode == EnumCoolingMode.Performance)
            {
                modeStr = "bp";
            }
            else if (mode == EnumCoolingMode.FullSpeed)
            {
                modeStr = "fs";
            }
            else
            {
                modeStr = "null";
            }
            LogHelper.Info(string.Format("SendBigDataMessage modeStr = {0}", modeStr));
            BigDataMethod.showEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ShowDialog, "mode", modeStr, "supportFullSpeed", "0", "GarvoTia");
        }
        #endregion

        /// <summary>
        /// The hook is added here because the HwndSource exists only once the native window has
        /// been created, not yet in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource).AddHook(new HwndSourceHook(myHook));
        }

        /// <summary>
        /// Returns zero and never sets handled, so WPF still processes every message, including the
        /// ones acted on here.
        /// </summary>
        private IntPtr myHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                switch (msg)
                {
                    case App.ShowWin:
                        // Switching Topmost on and straight off raises the window above others
                        // without leaving it pinned.
                        this.Topmost = true;
                        LogHelper.Info("Show GarvoTia");
                        this.Topmost = false;
                        break;
                    case App.PCMExit:
                        LogHelper.Info("PCMExit Hide GarvoTia");
                        // KillProcess targets every process named GarvoTia, this one included;
                        // Environment.Exit then ends this process with code -2 if it is still
                        // running.
                        KillProcess();
                        Environment.Exit(-2);
                        break;
                    case App.UnInstaled:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info(String.Format("Receive Message Error: {0}", ex.Message));
            }
            return IntPtr.Zero;
        }

        private void KillProcess()
        {
            try
            {
                string[] processNames = new[] { "GarvoTia" };
                foreach (var name in processNames)
                {
                    // The first Kill that throws ends the remaining kills, and the exception is
                    // only logged.
                    Process[] processes = Process.GetProcessesByName(name);
                    if (processes != null && processes.Length > 0)
                    {
                        LogHelper.Info(string.Format("Kill {0} Process", name));
                        for (int i = 0; i < processes.Length; i++)
                        {
                            processes[i].Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        private void btn_Minimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            #region 大数据埋点
            BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickClose, "GarvoTia");
            #endregion
            LogHelper.Info("Close GarvoTia Window");
            // Shuts down the whole application, not just this window.
            App.Current.Shutdown();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void JH_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A click on the active mode does nothing. Otherwise the view model changes first
                // and Best Experience is written as SMART_FAN_MODE.CUSTOM; the result is only
                // logged, so the shown mode stays even if the write fails.
                if (this.CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.BestExperience)
                {
                    this.CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.BestExperience;
                    bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.CUSTOM);
                    LogHelper.Info(string.Format("JH_BtnMode_Click rec = {0}", rec));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
        private void XN_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern, writing SMART_FAN_MODE.PERFORMANCE.
                if (this.CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.Performance)
                {
                    this.CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.Performance;
                    bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.PERFORMANCE);
                    LogHelper.Info(string.Format("XN_BtnMode_Click rec = {0}", rec));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
