/*
 * Looks for the value under HKEY_LOCAL_MACHINE first, then under HKEY_CURRENT_USER, and returns
 * the first string it finds.
 */
using System.ComponentModel.Composition;
using Microsoft.Win32;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Infrastructure.Services
{
    [Export(typeof(IRegistryIO))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RegistryIO : IRegistryIO
    {
        public string ReadValue(string keyPath, string valueName)
        {
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                using (RegistryKey key = root.OpenSubKey(keyPath))
                {
                    // A missing key gives null here, and a value that is not a string, such as a
                    // DWORD, is skipped as if it were absent.
                    if (key?.GetValue(valueName) is string value)
                        return value;
                }
            }
            return null;
        }
    }
}
