using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.ReportBuilder.Models
{
    /// <summary>Something that contributes a section to a report.</summary>
    public interface IReportDelegate
    {
        string ItsReportName { get; }
    }

    /// <summary>A view that hosts the controls of a report section.</summary>
    public interface IReportControlsHost
    {
    }

    /// <summary>Keeps the report delegates that the views and modules register.</summary>
    public interface IReportBuilderService
    {
        void RegisterReportDelegate(IReportDelegate reportDelegate);
        IReadOnlyList<IReportDelegate> ItsReportDelegates { get; }
    }
}

namespace RalnoVan.ReportBuilder
{
    [Export(typeof(IReportBuilderService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ReportBuilderService : IReportBuilderService
    {
        private readonly List<IReportDelegate> _delegates = new List<IReportDelegate>();

        public void RegisterReportDelegate(IReportDelegate reportDelegate)
        {
            if (!_delegates.Contains(reportDelegate))
                _delegates.Add(reportDelegate);
        }

        public IReadOnlyList<IReportDelegate> ItsReportDelegates => _delegates;
    }
}

/// <summary>The report-builder module: modules that register report delegates depend on it.</summary>
[RalnoVanModule(typeof(ReportBuilderModuleDefinition), Guid = "4F0D2C61-2B7E-4C55-9C0B-3E0B8A1D5E21")]
public class ReportBuilderModuleDefinition : IModule
{
    [Import]
    private IReportBuilderService _reportBuilderService;

    /// <summary>The service is ready once composed; nothing else to set up.</summary>
    public void Initialize()
    {
    }
}
