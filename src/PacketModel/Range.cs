/*
 * Holds a start and end value, both settable only within the class.
 */
namespace PacketModel
{
    public partial class Range
    {
        private const double Sanity = 0.000001;

        public double ItsEndValue { get; private set; }
        public double ItsStartValue { get; private set; }
    }
}
