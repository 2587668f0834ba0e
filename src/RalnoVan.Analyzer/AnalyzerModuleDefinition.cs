/*
 * Declares a Prism module that depends on the module named PacketModelModuleDefinition and carries
 * a fixed GUID in its registration attribute.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.Bootup;
using Microsoft.Practices.Prism.Modularity;

namespace RalnoVan.Analyzer
{
    [RalnoVanModule(typeof(AnalyzerModuleDefinition), Guid = "A05CE0D6-7218-4CDF-AB65-0BA7DC02C180")]
    [ModuleDependency("PacketModelModuleDefinition")]
    public partial class AnalyzerModuleDefinition : IModule
    {
        #region Private Fields
        /// <summary>
        /// MEF assigns this field during composition rather than through a constructor, so it stays
        /// null until imports are satisfied.
        /// </summary>
        [Import]
        private Services.AnalyzerService2 _analyzeService;
        #endregion
    }
}
