/*
 * Window for the cooling-mode dialog that reports no full-speed support: SendBigDataMessage sends
 * the current mode with supportFullSpeed 0. The window hook and the close, minimize and drag
 * handlers work as in MainWindowFullSpeed. Three mode buttons each set the view model's mode first
 * and then the fan mode through CoolingMethod, skipping both when that mode is already current.
 */
using GarvoTia.Commons;
using static GarvoTia.Model.ALLCoolingMode;
using GarvoTia.ViewModels;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace GarvoTia
{
    public partial class MainWindowSpecial : Window
    {
        /// <summary>
        /// Read by the three mode buttons; when it is null, their access throws and the exception
        /// is only logged.
        /// </summary>
        ALLCoolingModeViewModel CoolingModeVM;

        private void SendBigDataMessage(EnumCoolingMode mode)
        {
            // Quite maps to ls, BestExperience to be, Performance to bp and FullSpeed to fs. The
            // starting be is always overwritten, and any other value sends the text null.
            string modeStr = "be";
            if (mode == EnumCoolingMode.Quite)
            {
                modeStr = "ls";
            }
            else if (mode == EnumCoolingMode.BestExperience)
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
            // supportFullSpeed is 0 here, against 1 in the full-speed window.
            BigDataMethod.showEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ShowDialog, "mode", modeStr, "supportFullSpeed", "0");
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook can only be attached once the window has a handle, which is first available
            // here.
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
                            // Toggling Topmost raises the window without keeping it above others.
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
                            // Exit(-2) is reached only if killing the matching processes has not
                            // already ended this one.
                            System.Environment.Exit(-2);
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                LogHelper.Info($"Receive Message Error: {e.Message}");
            }
            // Returning zero without setting handled leaves every message to default processing.
            return IntPtr.Zero;
        }

        private void KillProcess()
        {
            try
            {
                string[] arrNames = new string[] { "GarvoTia" };
                foreach (string processName in arrNames)
                {
                    Process[] processes = Process.GetProcessesByName(processName);
                    if (processes != null && processes.Length > 0)
                    {
                        LogHelper.Info($"Kill {processName} Process");
                        for (int i = 0; i < processes.Length; i++)
                        {
                            // Matching processes are killed in turn; an exception on one ends the
                            // loop and is logged, leaving the later ones running.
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

        private void btn_Minimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            // Two strings select the clickEvent overload without pairs, so GarvoTia is sent as
            // _dm, not as a key.
            BigDataMethod.clickEvent(BigDataMethod.BigDataEvritraDriverMgrEvent.CoolingBigData.ClickClose, "GarvoTia");
            LogHelper.Info("Close GarvoTia Window");
            // Shutdown ends the application normally, so a foreground thread still sending the
            // close event keeps the process alive until it finishes.
            Application.Current.Shutdown();
        }

        private void Grid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void AJ_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.Quite)
                {
                    // The view model changes before the native call and is not rolled back when
                    // rec is false.
                    CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.Quite;
                    bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.QUIET);
                    LogHelper.Info($"AJ_BtnMode_Click rec = {rec}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }

        private void JH_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CoolingModeVM.CoolinModelData.Mode != EnumCoolingMode.BestExperience)
                {
                    CoolingModeVM.CoolinModelData.Mode = EnumCoolingMode.BestExperience;
                    // BestExperience is set in the fan driver as SMART_FAN_MODE.CUSTOM.
                    bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.CUSTOM);
                    LogHelper.Info($"JH_BtnMode_Click rec = {rec}");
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
                    // Performance maps to SMART_FAN_MODE.PERFORMANCE, and the result is only
                    // logged.
                    bool rec = CoolingMethod.SetSmartFanMode(SMART_FAN_MODE.PERFORMANCE);
                    LogHelper.Info($"XN_BtnMode_Click rec = {rec}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
        }
    }
}
