using Infrastructure.Enums;

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>A view that the Shell shows as one of its tabs.</summary>
    public interface IWorkflowTabView
    {
        WorkflowItemsEnum ItsTabType { get; }
    }

    /// <summary>Application settings kept in a settings file.</summary>
    public interface IAppSettingsAccessor
    {
        T GetValue<T>(string key, T defaultValue);
        void SetValue<T>(string key, T value);
    }
}

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>Reads the Windows registry.</summary>
    public interface IRegistryIO
    {
        /// <summary>A value under HKEY_LOCAL_MACHINE, else HKEY_CURRENT_USER ("" names the default value); null when absent.</summary>
        string ReadValue(string keyPath, string valueName);
    }
}
