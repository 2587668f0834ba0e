/*
 * Declares the state of the filters Prism module: a module name, a delegate command and four
 * services that MEF assigns through [Import] on private fields.
 */
using System;
using Filters.Interfaces;
using Filters.Services;
using Infrastructure.Models;
using Infrastructure.Services;
using Infrastructure.ViewModels;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using Microsoft.Practices.Prism.Modularity;
using System.ComponentModel.Composition;
using Filters.Views;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using Microsoft.Practices.Prism.Commands;

namespace Filters
{
	/// <summary>The filters module.</summary>
	[RalnoVanModule(typeof(FiltersModuleDefinition), Guid = "57419F7D-345E-432B-BC57-33C39FDAD902")]
	public partial class FiltersModuleDefinition : IModule
	{
		private String _moduleName;

		/// <summary>
		/// MEF sets these imported fields after construction, so they are null until the container
		/// has satisfied this instance's imports.
		/// </summary>
		[Import]
		private LoadingProgressNotifier _loadingProgressNotifier;
		/// <summary>
		/// Not marked for import, so MEF never assigns it.
		/// </summary>
		private DelegateCommand _editFilterTabOrderCommand;
		[Import]
		private IEventAggregator _uiEventAggregator;
		[Import]
		private IMenuService _menuService;
		[Import]
		private WiresharkExportDispatcher _wiresharkExportDispatcher;
	}
}
