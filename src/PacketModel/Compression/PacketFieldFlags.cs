/*
 * Packs a frame kind into the low three bits and single-bit markers above them.
 */
using System;

namespace Compression
{
    [Flags]
    internal enum PacketFieldFlags
    {
        /// <summary>
        /// For example, Data with Retry is 20, and 20 &amp; FieldMask gives back 4.
        /// </summary>
        FieldMask = 7,
        None = 0,
        Beacon = 1,
        ProbeRequest = 2,
        ProbeResponse = 3,
        Data = 4,
        Authentication = 5,
        Deauthentication = 6,
        Retry = 16,
        Protected = 32,
        Encrypted = 64,
        QosFlag = 128
    }
}
