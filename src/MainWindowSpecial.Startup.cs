/*
 * Builds the toast-style variant of the cooling window. It binds to the view model that also maps
 * the quiet mode, reports the starting mode for analytics, and then reshapes the layout to a fixed
 * height with the close button hidden.
 */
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
        public MainWindowSpecial()
        {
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
                // Runs last because it touches named elements that exist only after
                // InitializeComponent; any earlier exception skips it and leaves the normal
                // layout.
                ShowSpecialWin();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }

        }
        private void ShowSpecialWin()
        {
            Height = 378;
            btn_Close.Visibility = Visibility.Collapsed;
            be.Visibility = Visibility.Collapsed;
            bp.Visibility = Visibility.Collapsed;
            ls.Visibility = Visibility.Collapsed;
            FullSpeedToast.Visibility = Visibility.Visible;
        }
    }
}
