/*
 * Keeps a breadcrumb of nodes from the root to the treepie's current node. It rebuilds the list on
 * each TreepieCurrentNodeChangedEvent and exposes it through a collection view and a joined title.
 * The go-to command hands the chosen node to the treepie's switch command.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Data;
using Microsoft.Practices.Prism.Commands;
using PacketModel;
using RalnoVan.Infrastructure.Events;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    partial class SubscribedCollectionViewModel
    {
        /// <summary>
        /// The collection view wraps this list, so it is changed in place rather than replaced.
        /// </summary>
        private readonly List<Node> path = new List<Node>();

        /// <summary>The breadcrumb: the nodes from the root to the treepie's node.</summary>
        [ImportingConstructor]
        public SubscribedCollectionViewModel(IEventAggregator eventAggregator, TreepieViewModel treepieViewModel)
        {
            m_eventAggregator = eventAggregator;
            m_clientCollection = CollectionViewSource.GetDefaultView(path);
            ItsGoToCommand = new DelegateCommand<Node>(node => treepieViewModel.ItsSwitchCommand.Execute(node));
            m_displayUpdateSubscription = eventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Subscribe(node =>
            {
                path.Clear();
                for (Node level = node; level != null; level = level.ItsParent)
                    path.Insert(0, level);
                // A List<T> raises no change notifications, so the view must be refreshed after
                // the rebuild.
                m_clientCollection.Refresh();
                RaisePropertyChanged("ItsPath", "ItsTitle");
            });
        }

        public ICollectionView ItsPath => m_clientCollection;

        /// <summary>
        /// Three nodes named A, B and C give "A › B › C"; an empty path gives an empty string.
        /// </summary>
        public string ItsTitle => string.Join(" › ", path.Select(n => n.ItsName));

        public System.Windows.Input.ICommand ItsGoToCommand { get; }

        public void Dispose()
        {
            m_eventAggregator.GetEvent<TreepieCurrentNodeChangedEvent>().Unsubscribe(m_displayUpdateSubscription);
        }
    }
}
