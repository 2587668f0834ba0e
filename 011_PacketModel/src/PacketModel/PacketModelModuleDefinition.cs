using RalnoVan.Infrastructure.Windows.Bootup;
using Microsoft.Practices.Prism.Modularity;
using System;
using System.ComponentModel.Composition;

namespace PacketModel
{
    [RalnoVanModule(typeof(PacketModelModuleDefinition), Guid = "AD24F69E-79CD-4DFE-B8CF-8836D42480C8")]
    public partial class PacketModelModuleDefinition : IModule
    {
        [Import]
        private NodeTree _nodeTree;

        [Import]
        private PacketParser _packetParser;
    }
}
