// Stand-in for Prism 4's Microsoft.Practices.Prism.Modularity (Prism 4 is not served by any
// registry here): only the members this program calls, written from its callers.
using System;

namespace Microsoft.Practices.Prism.Modularity
{
    /// <summary>A module: the bootstrapper calls Initialize once its dependencies are initialized.</summary>
    public interface IModule
    {
        void Initialize();
    }

    /// <summary>Names a module (by its class name) that must be initialized before this one.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ModuleDependencyAttribute : Attribute
    {
        public ModuleDependencyAttribute(string moduleName)
        {
            ModuleName = moduleName;
        }

        public string ModuleName { get; }
    }
}
