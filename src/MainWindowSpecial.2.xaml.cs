using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Diagnostics;
using static GarvoTia.Model.ALLCoolingMode;
using GarvoTia.Commons;
using GarvoTia.ViewModels;

namespace GarvoTia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindowSpecial : Window
    {
        private ALLCoolingModeViewModel CoolingModeVM;

        public MainWindowSpecial()
        {
            // This window is used for the Quite3Mode launch type and shows only the full-speed
            // notice, with no mode buttons.
            LogHelper.Info("MainWindowSpecial  start");
            try
            {
                InitializeComponent();
                CoolingModeVM = new ALLCoolingModeViewModel();
                this.DataContext = CoolingModeVM;
                #region 大数据埋点
                BigDataMethod.Init();
                if (CoolingModeVM != null)
                {
                    SendBigDataMessage(CoolingModeVM.CoolinModelData.Mode);
                }
                #endregion
                // This must run after InitializeComponent because it touches named controls; an
                // exception here is caught by the catch below.
                ShowSpecialWin();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }

        }
        /// <summary>
        /// Hides the close and mode controls and shows the toast instead. The 378 height is sized
        /// for this reduced layout.
        /// </summary>
        private void ShowSpecialWin()
        {
            Height = 378;
            btn_Close.Visibility = Visibility.Collapsed;
            JH_Mode.Visibility = Visibility.Collapsed;
            XN_Mode.Visibility = Visibility.Collapsed;
            QT_Mode.Visibility = Visibility.Collapsed;
            FullSpeedToast.Visibility = Visibility.Visible;
        }
        #region 大数据埋点
        /// <summary>
        /// Quiet mode falls into the else branch and is reported as "null".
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

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            (PresentationSource.FromVisual(this) as HwndSource).AddHook(new HwndSourceHook(myHook));
        }

        /// <summary>
        /// Same handling as the other windows for ShowWin and PCMExit messages from a second
        /// instance.
        /// </summary>
        private IntPtr myHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                switch (msg)
                {
                    case App.ShowWin:
                        Topmost = true;
                        LogHelper.Info("Show GarvoTia");
                        Topmost = false;
                        break;
                    case App.PCMExit:
                        LogHelper.Info("PCMExit Hide GarvoTia");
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

        /// <summary>
        /// Kills every process named GarvoTia, including this one.
        /// </summary>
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
    }
}
