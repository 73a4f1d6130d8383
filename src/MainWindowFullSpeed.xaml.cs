/*
 * Window for the cooling-mode dialog that reports full-speed support to the data library. The
 * constructor builds and binds the view model, initializes the data library and then sends a show
 * event with the current mode. A window hook, added once the window has a handle, reacts to
 * application messages by bringing the window forward or ending the process. The buttons send a
 * close event, minimize, drag, or switch the fan to full speed.
 */
using GarvoTia.Commons;
using GarvoTia.Model.P780CoolingMode;
using GarvoTia.ViewModels;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace GarvoTia
{
    public partial class MainWindowFullSpeed : Window
    {
        P780CoolingModeViewModel CoolingModeVM;

        public MainWindowFullSpeed()
        {
            LogHelper.Info("MainWindowFullSpeed  start");
            try
            {
                InitializeComponent();
                // If InitializeComponent throws, the view model stays null and the show event
                // below is skipped.
                CoolingModeVM = new P780CoolingModeViewModel();
                DataContext = CoolingModeVM;
                // Init runs synchronously before the show event's worker thread starts, so the
                // library is initialized first.
                BigDataMethod.Init();
            }
            catch (Exception e)
            {
                LogHelper.Error(e);
            }
            if (CoolingModeVM != null)
            {
                SendBigDataMessage(CoolingModeVM.CoolinModelData.Mode);
            }
        }

        private void SendBigDataMessage(EnumCoolingMode mode)
        {
            // Every branch assigns, so the starting value is never sent; modes without a code are
            // sent as the text null.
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
            LogHelper.Info($"SendBigDataMessage modeStr = {modeStr}");
            // supportFullSpeed is 1 here, which tells this window apart from MainWindowSpecial,
            // which sends 0.
            BigDataMethod.showEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ShowDialog, "mode", modeStr, "supportFullSpeed", "1");
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The window handle exists only from this point, which is why the hook is added here
            // rather than in the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(myHook);
        }

        private IntPtr myHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                switch (msg)
                {
                    case App.ShowWin:
                        {
                            // Setting Topmost and clearing it again brings the window to the front
                            // without leaving it pinned above other windows.
                            Topmost = true;
                            LogHelper.Info("Show GarvoTia");
                            Topmost = false;
                            break;
                        }

                    case App.UnInstaled:
                        break;

                    case App.PCMExit:
                        {
                            LogHelper.Info("PCMExit Hide GarvoTia");
                            KillProcess();
                            // Exit(-2) is reached only if Kill has not already ended this process.
                            System.Environment.Exit(-2);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                LogHelper.Info($"Receive Message Error: {e.Message}");
            }
            // handled is never set, so every message still reaches default processing.
            return IntPtr.Zero;
        }

        private void KillProcess()
        {
            try
            {
                string[] arrNames = new string[] { "GarvoTia" };
                foreach (string processName in arrNames)
                {
                    // GetProcessesByName matches names without the .exe extension and can include
                    // this process itself.
                    Process[] processes = Process.GetProcessesByName(processName);
                    if (processes != null && processes.Length > 0)
                    {
                        LogHelper.Info($"Kill {processName} Process");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            processes[i].Kill();
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                LogHelper.Error(e);
            }
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickClose, "GarvoTia");
            LogHelper.Info("Close GarvoTia Window");
            Application.Current.Shutdown();
        }

        private void btn_Minimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void FS_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens if FullSpeed is already set; if the view model is null, the
                // exception is caught and logged.
                if (CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.FullSpeed)
                {
                    // The view model is updated before the native call and stays FullSpeed even
                    // when rec is false.
                    CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.FullSpeed;
                    bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.FULL);
                    LogHelper.Info($"FS_BtnMode_Click rec = {rec}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
