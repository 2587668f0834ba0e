using System.Windows;
using RalnoVan.WiFi;
using PacketModel;
using PacketModel.Interfaces;

using Infrastructure;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for AliasWindow.xaml
    /// </summary>
    public partial class AliasWindow
    {
        #region Constructors

        #endregion

        #region Methods

        #endregion
    }
}
