/*
 * One shared MenuService collects entries in the order the modules add them. Shell binds
 * ItsMenuItems as the items of the Tools menu, and because the collection is observable, entries
 * added later still show up.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.Infrastructure.Windows.MenuManager
{
    /// <summary>Menu entries the modules add to the Shell's Tools menu.</summary>
    public interface IMenuService
    {
        void AddMenuItem(string header, ICommand command);
        ObservableCollection<MenuEntry> ItsMenuItems { get; }
    }

    public class MenuEntry
    {
        public MenuEntry(string header, ICommand command)
        {
            ItsHeader = header;
            ItsCommand = command;
        }

        public string ItsHeader { get; }
        public ICommand ItsCommand { get; }
    }

    [Export(typeof(IMenuService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MenuService : IMenuService
    {
        public ObservableCollection<MenuEntry> ItsMenuItems { get; } = new ObservableCollection<MenuEntry>();

        /// <summary>
        /// Nothing checks for duplicates, so adding the same header twice gives two menu entries.
        /// </summary>
        public void AddMenuItem(string header, ICommand command) => ItsMenuItems.Add(new MenuEntry(header, command));
    }
}
