/*
 * WPF value converters for the quiet-capable cooling screen. Two of them compare the bound
 * EnumCoolingMode with the mode named in ConverterParameter, to show a marker or to check a radio
 * button, and the third turns a bool into Visible or Hidden. The radio converter's ConvertBack is
 * what writes a newly chosen mode back to the bound property.
 */
using GarvoTia.Commons;
using static GarvoTia.Model.ALLCoolingMode;
using System;
using System.Windows.Data;

namespace GarvoTia.ViewModels
{
    public class ALLCoolingModeSuccessVisibilityConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns Hidden for a null value or parameter and for any value that is not an
            // EnumCoolingMode. Example: bound Performance with parameter "Performance" is Visible,
            // and with "FullSpeed" it is Hidden.
            if (value == null || parameter == null)
                return System.Windows.Visibility.Hidden;
            if (!(value is EnumCoolingMode))
                return System.Windows.Visibility.Hidden;
            EnumCoolingMode currentMode = EnumCoolingMode.BestExperience;
            Enum.TryParse(value.ToString(), out currentMode);
            EnumCoolingMode targetMode = EnumCoolingMode.BestExperience;
            // Enum.TryParse overwrites targetMode even when parsing fails, so an unknown parameter
            // name compares as the enum's zero value rather than the initializer.
            Enum.TryParse(parameter.ToString(), out targetMode);
            if (currentMode == targetMode)
            {
                return System.Windows.Visibility.Visible;
            }
            else
            {
                return System.Windows.Visibility.Hidden;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Ignores value and returns the mode named by the parameter; a null parameter makes
            // ToString throw.
            EnumCoolingMode mode = EnumCoolingMode.BestExperience;
            Enum.TryParse(parameter.ToString(), out mode);
            return mode;
        }
    }

    public class ALLCoolingModeRadioBtnIsCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return false;
            if (!(value is EnumCoolingMode))
                return false;
            EnumCoolingMode currentMode = EnumCoolingMode.BestExperience;
            Enum.TryParse(value.ToString(), out currentMode);
            EnumCoolingMode targetMode = EnumCoolingMode.BestExperience;
            Enum.TryParse(parameter.ToString(), out targetMode);
            if (currentMode == targetMode)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A checked button returns the parameter's mode, an unchecked one nothing. A parameter
        /// that does not parse yields BestExperience.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returning DoNothing for the button being unchecked stops it from overwriting the
            // mode that the newly checked button just wrote. A value that is not a bool takes the
            // checked path.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;
            EnumCoolingMode mode = EnumCoolingMode.BestExperience;
            Enum.TryParse(parameter.ToString(), out mode);
            return mode;
        }
    }

    /// <summary>
    /// Convert unboxes value straight to bool, so a null or non-bool value throws; false gives
    /// Hidden, which keeps the element's layout space, unlike Collapsed.
    /// </summary>
    public class ALLBoolToVisibalyConvert : IValueConverter
    {
        /// <summary>
        /// bool值转Visibaly
        /// </summary>
        /// <param name="value">绑定的值</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">区域信息</param>
        /// <returns>转换后的Visibility</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //bool转Visibily：为真时返回Visibly.Visible,否则返回Visibly.Hidden
            return (bool)value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// 将参数转为uint值
        /// </summary>
        /// <param name="value">绑定的值</param>
        /// <param name="targetType">目标类型</param>
        /// <param name="parameter">参数</param>
        /// <param name="culture">区域信息</param>
        /// <returns>转换后的uint</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            UInt32 actualHotkey = 0;
            // Ignores value and parses the parameter: "5" gives 5, while null (concatenated to an
            // empty string), "-1" or plain text give 0.
            UInt32.TryParse("" + parameter, out actualHotkey);
            return actualHotkey;
        }
    }
}
