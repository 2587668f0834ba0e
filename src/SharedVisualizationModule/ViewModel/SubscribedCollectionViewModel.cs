  #region Namespaces

  using System;
  using Microsoft.Practices.Prism.Commands;
  using System.ComponentModel.Composition;
  using ParserLibInterface;
  using Shared;
  using Infrastructure;
  using System.ComponentModel;
  using RalnoVanInfrastructure;
  using System.Windows;
  using System.Timers;
  using RalnoVan.Infrastructure.ViewModels;
  using RalnoVan.Infrastructure.Events;

  #endregion Namespaces

  namespace SharedVisualizationModule.ViewModel
  {
    /// <summary>
    /// SubscribedCollectionViewModel
    /// </summary>
    /// <seealso cref="RalnoVan.Infrastructure.ViewModels.NotificationObject" />
    /// <seealso cref="System.IDisposable" />
    [Export]
  partial class SubscribedCollectionViewModel : NotificationObject, IDisposable
  {
    /// <summary>
    /// The client collection.
    /// </summary>
        private ICollectionView m_clientCollection;

        /// <summary>
        /// The event aggregator.
        /// </summary>
        private readonly IEventAggregator m_eventAggregator;

        /// <summary>
        /// The axis update rate
        /// </summary>
        private int m_axisUpdateRate;

        /// <summary>
        /// The subscription to axis update
        /// </summary>
        private SubscriptionToken m_axisUpdateSubscription;

        /// <summary>
        /// The subscription to display update
        /// </summary>
        private SubscriptionToken m_displayUpdateSubscription;

        /// <summary>
        /// The subscription to focus the selected item
        /// </summary>
        private SubscriptionToken selectAndFocusItemSubscription;
  }
}
