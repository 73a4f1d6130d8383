/*
 * Mode button handlers for the full-speed window, working on its CoolingModeVM exactly like
 * MainWindow's. A click on a mode that is not already active sets the view model's mode, then
 * writes the matching fan mode to the hardware and logs the result.
 */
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
        //monu模式
        public static byte MonuMode = 0;
        private void JH_BtnMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Best Experience is written as SMART_FAN_MODE.CUSTOM and Performance, below, as
                // SMART_FAN_MODE.PERFORMANCE. An exception, including a NullReferenceException
                // when the view model was not created, is only logged.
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
