/*
 * Turns the text the user types into filter values: a sorted channel list, a normalised MAC
 * prefix, or inclusive numeric bounds. Each parser returns null when the text can't be read, so
 * callers can reject it. The filtering service builds packet predicates from these results. The
 * Wireshark builder parses the stored query text again with the same methods, so both sides read a
 * query the same way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Filters.Services
{
    /// <summary>Reads the filter queries the user types.</summary>
    public static class FilterQueryParser
    {
        /// <summary>
        /// One to six hex octets, where each octet after the first may be preceded by a colon or a
        /// dash, so "0050f2", "00:50:F2" and "00-50:f2" all match.
        /// </summary>
        private static readonly Regex MacPattern = new Regex(@"^([0-9A-Fa-f]{2})([:\-]?[0-9A-Fa-f]{2}){0,5}$");
        /// <summary>
        /// An optional comparison and a number with an optional fraction, such as "&gt;= 24" or
        /// "-70"; with no comparison the value is exact.
        /// </summary>
        private static readonly Regex BoundPattern = new Regex(@"^(<=|>=|<|>|=)?\s*(-?\d+(\.\d+)?)$");
        private static readonly Regex RangePattern = new Regex(@"^(-?\d+(\.\d+)?)\s*(:|\.\.)\s*(-?\d+(\.\d+)?)$");

        /// <summary>Whether the value holds the text, case aside.</summary>
        public static bool ContainsText(string value, string text) => value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>"1, 6, 11" or "36-48": the channels, or null when the query can't be read.</summary>
        public static List<int> ParseChannels(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return null;
            var channels = new List<int>();
            // A part that is neither a channel from 1 to 199 nor a range inside that span fails
            // the whole query; a negative number splits into an empty first bound and fails too.
            foreach (string part in query.Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] bounds = part.Split('-');
                if (bounds.Length == 1 && int.TryParse(bounds[0], out int channel) && channel > 0 && channel < 200)
                    channels.Add(channel);
                else if (bounds.Length == 2 && int.TryParse(bounds[0], out int first) && int.TryParse(bounds[1], out int last) && first > 0 && first <= last && last < 200)
                    channels.AddRange(Enumerable.Range(first, last - first + 1));
                else
                    return null;
            }
            // Overlaps and repeats collapse: "11, 1-3, 2" gives 1, 2, 3, 11.
            return channels.Distinct().OrderBy(c => c).ToList();
        }

        /// <summary>A whole or leading part of a MAC address, as "00:50:F2" upper case with colons; null when it can't be read.</summary>
        public static string ParseMac(string query)
        {
            string text = query?.Trim() ?? string.Empty;
            if (!MacPattern.IsMatch(text))
                return null;
            string hex = text.Replace(":", string.Empty).Replace("-", string.Empty).ToUpperInvariant();
            // Pairs of hex digits joined by colons: "0050f2" becomes "00:50:F2".
            return string.Join(":", Enumerable.Range(0, hex.Length / 2).Select(i => hex.Substring(i * 2, 2)));
        }

        /// <summary>"&gt;=24", "&lt;-70", "54" or "6:24" (also "-90..-60"): the inclusive bounds; null when it can't be read.</summary>
        public static Tuple<double, double> ParseBounds(string query)
        {
            string text = query?.Trim() ?? string.Empty;
            Match range = RangePattern.Match(text);
            if (range.Success)
            {
                double low = double.Parse(range.Groups[1].Value, CultureInfo.InvariantCulture);
                double high = double.Parse(range.Groups[4].Value, CultureInfo.InvariantCulture);
                // A reversed range such as "24:6" is rejected, not swapped.
                return low <= high ? Tuple.Create(low, high) : null;
            }
            Match bound = BoundPattern.Match(text);
            if (!bound.Success)
                return null;
            double value = double.Parse(bound.Groups[2].Value, CultureInfo.InvariantCulture);
            switch (bound.Groups[1].Value)
            {
                // Strict bounds are nudged by 1e-9 so the result stays inclusive on both ends:
                // "<-70" gives (double.MinValue, -70.000000001), and the open side takes the
                // double extreme.
                case "<": return Tuple.Create(double.MinValue, value - 1e-9);
                case "<=": return Tuple.Create(double.MinValue, value);
                case ">": return Tuple.Create(value + 1e-9, double.MaxValue);
                case ">=": return Tuple.Create(value, double.MaxValue);
                default: return Tuple.Create(value, value);
            }
        }
    }
}
