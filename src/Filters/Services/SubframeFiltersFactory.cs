/*
 * Declares a static read-only base filter string that the factory's static members share.
 */
using FilterProps;

namespace Filters.Services
{
    static partial class SubframeFiltersFactory
    {
        private static readonly string baseFilter;



    }
}
