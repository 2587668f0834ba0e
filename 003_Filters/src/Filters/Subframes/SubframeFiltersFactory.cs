using FilterProps;

namespace Filters.Services
{
    static class SubframeFiltersFactory
    {
        private static readonly string baseFilter;



    }
}
