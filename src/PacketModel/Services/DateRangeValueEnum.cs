/*
 * Selects which part of a date range to read: start, end or duration.
 */
namespace PacketModel.Services
{
    public enum DateRangeValueEnum
    {
        StartTime,
        EndTime,
        Duration
    }
}
