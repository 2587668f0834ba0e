/*
 * Prism module whose MEF imports pull in a NodeTree and a PacketParser, so both are composed along
 * with the module.
 */
using RalnoVan.Infrastructure.Windows.Bootup;
using Microsoft.Practices.Prism.Modularity;
using System;
using System.ComponentModel.Composition;

namespace PacketModel
{
    [RalnoVanModule(typeof(PacketModelModuleDefinition), Guid = "5B7E0E0A-3C1F-4C8E-9D36-2F4A8B1C6D70")]
    public partial class PacketModelModuleDefinition : IModule
    {
        [Import]
        private NodeTree _nodeTree;

        [Import]
        private PacketParser _packetParser;
    }
}
