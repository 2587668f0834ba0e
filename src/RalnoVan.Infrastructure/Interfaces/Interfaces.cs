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

namespace RalnoVan.Infrastructure.Interfaces
{
    /// <summary>Tells whether the program is busy with a workflow (a file loading or a live capture).</summary>
    public interface IWorkflowStatusProvider
    {
        bool ItsBusyFlag { get; }
    }
}

namespace Infrastructure.Constants
{
    /// <summary>Names the views report under.</summary>
    public static class ViewNames
    {
        public const string LEFTNAV_SLIDIEBARREPORTER_VIEW = "Time Chart";
    }
}
