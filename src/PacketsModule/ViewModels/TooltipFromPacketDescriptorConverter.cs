/*
 * A WPF converter declared to map a string to a string, drawing on a string-keyed dictionary of
 * strings held per instance.
 */
using System.Collections.Generic;
using System.Windows.Data;
using ParserLibInterface;
using RalnoVan.WiFi;

namespace PacketsModule.ViewModels
{
    [ValueConversion(typeof(string), typeof(string))]
    public partial class TooltipFromPacketDescriptorConverter : IValueConverter
    {
        private Dictionary<string, string> tooltipsByKey;
    }
}
