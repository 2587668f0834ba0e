using System.Linq;
using PacketModel;

namespace SharedVisualizationModule.ViewModel
{
    public partial class TreepieBaseViewModel
    {
        /// <summary>The node whose children this treepie shows.</summary>
        public Node ItsNode => ItsArcList?.FirstOrDefault()?.ItsNode?.ItsParent;
    }
}
