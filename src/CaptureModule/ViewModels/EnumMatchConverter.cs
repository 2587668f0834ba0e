using System;
using System.Globalization;
using System.Windows.Data;

namespace CaptureModule.ViewModels
{
    /// <summary>Checks a radio button when the bound value is the parameter's enum member.</summary>
    public class EnumMatchConverter : IValueConverter
    {
        /// <summary>
        /// Compares member names ordinally, so the parameter must match the member's exact casing.
        /// A null value gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value != null && string.Equals(value.ToString(), parameter?.ToString(), StringComparison.Ordinal);

        /// <summary>
        /// Unchecking returns DoNothing, so only the button being checked writes the source. Parse
        /// throws when the parameter is not a member name.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool isChecked && isChecked ? Enum.Parse(targetType, parameter.ToString()) : Binding.DoNothing;
    }
}
