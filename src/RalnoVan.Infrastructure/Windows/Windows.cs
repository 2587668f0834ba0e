using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Infrastructure.Windows.Interfaces
{
    /// <summary>A dashboard the Shell can show as a tab.</summary>
    public interface IDashboardView
    {
        bool ItsCanBecomeActiveFlag { get; set; }
        string ItsTabTag { get; set; }
        string ItsTitle { get; }
    }
}

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>Remembers which dashboard was shown last, so that a restart can come back to it.</summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CrashRecoveryDashboardNavigator
    {
        public const string LastDashboardSetting = "LastDashboard";
        private readonly IAppSettingsAccessor settings;

        [ImportingConstructor]
        public CrashRecoveryDashboardNavigator(IAppSettingsAccessor settings)
        {
            this.settings = settings;
        }

        public string ItsLastDashboardTag
        {
            get => settings.GetValue(LastDashboardSetting, string.Empty);
            set => settings.SetValue(LastDashboardSetting, value);
        }
    }

    /// <summary>Keeps which columns of a data grid are shown, by grid and column header, in the settings.</summary>
    public class DataGridSettingsHandler
    {
        private readonly IAppSettingsAccessor settings;
        private readonly string gridName;

        public DataGridSettingsHandler(IAppSettingsAccessor settings, string gridName)
        {
            this.settings = settings;
            this.gridName = gridName;
        }

        private string Key(string header) => $"{gridName}.Columns.{header}.Visible";

        public bool GetColumnVisibility(string header, bool defaultVisible) => settings.GetValue(Key(header), defaultVisible);

        public void SetColumnVisibility(string header, bool visible) => settings.SetValue(Key(header), visible);
    }
}
