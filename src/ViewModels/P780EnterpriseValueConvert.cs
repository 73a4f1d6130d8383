/*
 * Converters bound to the P780 EnumCoolingMode. The visibility and radio-button converters compare
 * the bound mode with the mode named in ConverterParameter, and the third maps a bool to Visible
 * or Hidden. Through the radio converter's ConvertBack, checking a mode button writes that mode
 * into the bound property.
 */
using System;
using System.Windows.Data;
using GarvoTia.Model.P780CoolingMode;

namespace GarvoTia.ViewModels
{
    public class CoolingModeSuccessVisibilityConverter : IValueConverter
    {
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null inputs or a value that is not this EnumCoolingMode give Hidden. Example: bound
            // FullSpeed with parameter "FullSpeed" is Visible, and with "Performance" it is
            // Hidden.
            if (value == null || parameter == null)
                return System.Windows.Visibility.Hidden;
            if (!(value is EnumCoolingMode))
                return System.Windows.Visibility.Hidden;
            EnumCoolingMode currentMode = EnumCoolingMode.BestExperience;
            Enum.TryParse(value.ToString(), out currentMode);
            EnumCoolingMode targetMode = EnumCoolingMode.BestExperience;
            // TryParse replaces the initial value on failure too, so an unrecognised parameter
            // name compares as the enum's zero value.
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
        /// <summary>
        /// Returns the parameter's mode whatever value holds; a null parameter throws on ToString.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            EnumCoolingMode mode = EnumCoolingMode.BestExperience;
            Enum.TryParse(parameter.ToString(), out mode);
            return mode;
        }
    }

    public class CoolingModeRadioBtnIsCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns false rather than throwing for null inputs or a value of another type, which
            // leaves the button unchecked.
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
        /// A checked radio button writes back its own mode, an unchecked one writes nothing; an
        /// unparsable parameter gives BestExperience.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // DoNothing keeps the button being unchecked from writing its own mode over the one
            // just chosen; a non-bool value takes the checked path.
            if (value is bool && !(bool)value)
                return Binding.DoNothing;
            EnumCoolingMode mode = EnumCoolingMode.BestExperience;
            Enum.TryParse(parameter.ToString(), out mode);
            return mode;
        }
    }

    /// <summary>
    /// Convert unboxes value as bool, so null or any other type throws; Hidden still reserves
    /// layout space, unlike Collapsed.
    /// </summary>
    public class BoolToVisibalyConvert : IValueConverter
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
            // The parameter is concatenated to a string first, so null becomes "" and fails to
            // parse, giving 0, while "12" gives 12; the bound value is never read.
            UInt32.TryParse("" + parameter, out actualHotkey);
            return actualHotkey;
        }
    }
}
