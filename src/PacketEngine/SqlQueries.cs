internal static class SqlQueries {
    public const string KnownBssidsQuery = "SELECT * FROM Bssid WHERE bssid > 0";
    public const string PacketsByMac1Query = "SELECT * FROM Packet WHERE mac_address_1 IN (?)";
    public const string PacketsByMac2Query = "SELECT * FROM Packet WHERE mac_address_2 IN (?) AND (frame_type <> 2 OR (to_ds = 0 OR from_ds = 0))";
    public const string PacketsExcludingIdsQuery = "SELECT * FROM Packet WHERE id NOT IN (?)";
    public const string AllPacketsQuery = "SELECT * FROM Packet";
    // Complex 1 table join that generates the PacketIndexed table: each packet has the ID of the prior and next packet (on the same channel)
    public const string PacketsWithNeighborIdsQuery = @"SELECT
                (SELECT min(id) FROM Packet p2 WHERE p2.id > p1.id AND p2.plcp_channel_number = p1.plcp_channel_number) as next_id,
                (SELECT max(id) FROM Packet p2 WHERE p2.id < p1.id AND p2.plcp_channel_number = p1.plcp_channel_number) as prev_id,
                *
                FROM packet p1 ORDER BY p1.id;";
}
