using System;
using System.Windows;

namespace RalnoVan.Infrastructure.ViewModels
{
    /// <summary>Runs view-model work that touches bound state on the UI thread (at once when there is no UI or it is already there).</summary>
    public static class UiThread
    {
        public static void Invoke(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
