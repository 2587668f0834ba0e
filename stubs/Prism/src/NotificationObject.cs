// Stand-in for Prism 4's Microsoft.Practices.Prism.ViewModel.NotificationObject (Prism 4 is not
// served by any registry here): only the members this program calls, written from its callers.
using System.ComponentModel;

namespace Microsoft.Practices.Prism.ViewModel
{
    /// <summary>Base class for objects that tell bindings when a property changed.</summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A null array makes the foreach throw NullReferenceException; Prism throws
        /// ArgumentNullException.
        /// </summary>
        protected void RaisePropertyChanged(params string[] propertyNames)
        {
            foreach (var name in propertyNames)
                RaisePropertyChanged(name);
        }
    }
}
