/*
 * Turns a packet descriptor into one cell's value through PacketDescriptorValues.ValueOf. The
 * converter parameter chooses the column, and ItsApAliasService names the access points.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using PacketModel;
using ParserLibInterface;

namespace PacketsModule.ViewModels
{
    public partial class ValueFromPacketDescriptorConverter
    {
        /// <summary>Names access points by their alias, for the AP Alias column.</summary>
        public ApAliasService ItsApAliasService { get; set; }

        /// <summary>
        /// The parameter must name a PacketDescriptorValueEnum member exactly, or Enum.Parse
        /// throws; with no parameter, the cell shows the row number. A null service gives a null
        /// alias, which ValueOf turns into an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            PacketDescriptorValues.ValueOf(value as IPacketDescriptor,
                                           (PacketDescriptorValueEnum)Enum.Parse(typeof(PacketDescriptorValueEnum), parameter?.ToString() ?? "RowNumber"),
                                           bssid => ItsApAliasService?.GetAlias(bssid));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
    }
}
