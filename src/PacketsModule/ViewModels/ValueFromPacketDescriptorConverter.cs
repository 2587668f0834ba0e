/*
 * A WPF converter declared to turn a packet descriptor into a float, holding an image path format
 * and a reference value fixed at construction.
 */
using System.Windows.Data;
using ParserLibInterface;

namespace PacketsModule.ViewModels
{
    [ValueConversion(typeof (IPacketDescriptor), typeof (float))]
    public partial class ValueFromPacketDescriptorConverter : IValueConverter
    {
        /// <summary>
        /// Filling {0} with "a.png" gives "../Resources/Images/a.png".
        /// </summary>
        private const string ImagePathFormat = "../Resources/Images/{0}";
        private readonly int referenceValue;
    }
}
