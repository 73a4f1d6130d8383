using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Diagnostics;
using GarvoTia.Model.P780CoolingMode;
using GarvoTia.Commons;
using GarvoTia.ViewModels;

namespace GarvoTia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindowFullSpeed : Window
    {
        private P780CoolingModeViewModel CoolingModeVM;
        //monu模式
        public static byte MonuMode = 0;
        public MainWindowFullSpeed()
        {
            // Same flow as MainWindow, but used when the firmware reports full-speed support.
            LogHelper.Info("MainWindowFullSpeed  start");
            try
            {
                InitializeComponent();
                CoolingModeVM = new P780CoolingModeViewModel();
                this.DataContext = CoolingModeVM;
                #region 大数据埋点
                BigDataMethod.Init();
                if (CoolingModeVM != null)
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
        /// Reports supportFullSpeed as "1", which tells this window's analytics apart from
        /// MainWindow's.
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
            BigDataMethod.showEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ShowDialog, "mode", modeStr, "supportFullSpeed", "1", "GarvoTia");
        }
        #endregion

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource).AddHook(new HwndSourceHook(myHook));
        }

        /// <summary>
        /// Same message handling as MainWindow: ShowWin brings the window forward, and PCMExit
        /// kills the process and exits with -2.
        /// </summary>
        private IntPtr myHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                switch (msg)
                {
                    case App.ShowWin:
                        // Setting Topmost on and then off raises the window once without keeping
                        // it on top.
                        Topmost = true;
                        LogHelper.Info("Show GarvoTia");
                        Topmost = false;
                        break;
                    case App.PCMExit:
                        LogHelper.Info("PCMExit Hide GarvoTia");
                        // The kill includes this process itself, and Exit is the fallback if it
                        // survives.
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
                LogHelper.Info(string.Format("Receive Message Error: {0}", ex.Message));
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
            WindowState = System.Windows.WindowState.Minimized;
        }
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            #region 大数据埋点
            // Unlike MainWindow, this click event is sent without the "GarvoTia" argument.
            BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickClose);
            #endregion
            LogHelper.Info("Close GarvoTia Window");
            Application.Current.Shutdown();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// The model is set before the firmware call, and the result of the call is only logged.
        /// </summary>
        private void JH_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.BestExperience)
                {
                    CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.BestExperience;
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
                if (CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.Performance)
                {
                    CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.Performance;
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
