/*
 * Keeps user-assigned aliases for access points, keyed by BSSID, in a tab-separated text file. At
 * construction the aliases are loaded from the per-user file if it exists, or else from the
 * all-users file if that one exists. Each change rewrites the per-user file and publishes a copy
 * of the alias map as ApAliasesChangedEvent. That event is also republished whenever the
 * access-point container reports an update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using RalnoVan.Infrastructure.Events;

namespace PacketModel
{
    public partial class ApAliasService
    {
        [ImportingConstructor]
        public ApAliasService(WiFiAccessPointContainer apContainer, IEventAggregator eventAggregator)
            : this(apContainer, eventAggregator,
                   Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalnoVan", defaultAliasFileName),
                   Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RalnoVan", defaultAliasFileName))
        {
        }

        public ApAliasService(WiFiAccessPointContainer apContainer, IEventAggregator eventAggregator, string userPath, string commonPath)
        {
            itsApContainer = apContainer;
            itsEventAggregator = eventAggregator;
            itsFileUserPath = userPath;
            itsFileCommonPath = commonPath;
            // The common file is read only when the user file is missing and the common one
            // exists; in every other case the user path is used.
            itsFilePath = File.Exists(userPath) || !File.Exists(commonPath) ? userPath : commonPath;
            ItsCustomApAliases = Load(itsFilePath);
            // itsApAliases is a separate copy of the custom map and is rebuilt after each change.
            itsApAliases = new Dictionary<ulong, string>(ItsCustomApAliases);
            if (itsApContainer != null)
                itsApContainer.ContainerUpdatedEvent += (sender, args) => Announce();
        }

        /// <summary>The alias of an access point, or null.</summary>
        public string GetAlias(ulong bssid) => itsApAliases.TryGetValue(bssid, out string alias) ? alias : null;

        /// <summary>Sets (or, with an empty alias, removes) an access point's alias, saves the file and announces it.</summary>
        public void SetAlias(ulong bssid, string alias)
        {
            // Null and whitespace-only aliases also remove the entry, and stored aliases are
            // trimmed.
            if (string.IsNullOrWhiteSpace(alias))
                ItsCustomApAliases.Remove(bssid);
            else
                ItsCustomApAliases[bssid] = alias.Trim();
            itsApAliases = new Dictionary<ulong, string>(ItsCustomApAliases);
            Save();
            Announce();
        }

        /// <summary>
        /// Publishes a fresh copy, so subscribers cannot alter the service's map. No event is sent
        /// without an aggregator.
        /// </summary>
        private void Announce() => itsEventAggregator?.GetEvent<ApAliasesChangedEvent>().Publish(new Dictionary<ulong, string>(itsApAliases));

        /// <summary>Lines of "BSSID (12 hex digits) TAB alias".</summary>
        private static Dictionary<ulong, string> Load(string path)
        {
            var aliases = new Dictionary<ulong, string>();
            if (!File.Exists(path))
                return aliases;
            foreach (string line in File.ReadAllLines(path))
            {
                // Splits at the first tab only, so an alias may itself contain tabs. Lines without
                // a tab or with a non-hex BSSID are skipped, and a later line for the same BSSID
                // overrides an earlier one.
                string[] parts = line.Split(new[] { '\t' }, 2);
                if (parts.Length == 2 && ulong.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ulong bssid))
                    aliases[bssid] = parts[1];
            }
            return aliases;
        }

        private void Save()
        {
            // Always writes to the per-user file and creates its folder, even if the aliases were
            // loaded from the common file; from then on itsFilePath points there.
            itsFilePath = itsFileUserPath;
            Directory.CreateDirectory(Path.GetDirectoryName(itsFilePath));
            // BSSIDs are written as 12 uppercase hex digits: 0x1A2B3C4D5E6F becomes 1A2B3C4D5E6F,
            // which Load parses back.
            File.WriteAllLines(itsFilePath, ItsCustomApAliases.Select(a => a.Key.ToString("X12", CultureInfo.InvariantCulture) + "\t" + a.Value));
        }
    }
}
