/*
 * Turns a column header into its tooltip text through PacketDescriptorValues.TooltipOf; it
 * converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PacketsModule.ViewModels
{
    public partial class TooltipFromPacketDescriptorConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            PacketDescriptorValues.TooltipOf(value?.ToString());

        /// <summary>
        /// Binding.DoNothing leaves the source unchanged on any write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
