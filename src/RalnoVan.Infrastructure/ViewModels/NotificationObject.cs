namespace RalnoVan.Infrastructure.ViewModels
{
    /// <summary>The product's base for view models: Prism's NotificationObject.</summary>
    public abstract class NotificationObject : Microsoft.Practices.Prism.ViewModel.NotificationObject
    {
        protected void OnPropertyChanged(string propertyName) => RaisePropertyChanged(propertyName);
    }
}
