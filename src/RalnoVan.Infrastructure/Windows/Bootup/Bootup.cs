using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.Infrastructure.Windows.Bootup
{
    /// <summary>What a module export says about its module.</summary>
    public interface IRalnoVanModuleMetadata
    {
        Type ModuleType { get; }
        string Guid { get; }
    }

    /// <summary>Exports a class as a module (an IModule) that the bootstrapper initializes.</summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RalnoVanModuleAttribute : ExportAttribute, IRalnoVanModuleMetadata
    {
        public RalnoVanModuleAttribute(Type moduleType) : base(typeof(IModule))
        {
            ModuleType = moduleType;
        }

        public Type ModuleType { get; }

        public string Guid { get; set; }
    }

    /// <summary>A module names a dependency that is not loaded, or the dependencies go round in a circle.</summary>
    public class ModuleDependencyException : Exception
    {
        public ModuleDependencyException(string message) : base(message) { }
    }

    /// <summary>
    /// Composes the catalog of the module assemblies and initializes every exported module after
    /// the modules it depends on ([ModuleDependency] names a module by its class name).
    /// </summary>
    public class ModuleBootstrapper
    {
        public ModuleBootstrapper(ComposablePartCatalog catalog)
        {
            Container = new CompositionContainer(catalog);
            Container.ComposeExportedValue<IRegionManager>(new RegionManager());
        }

        public CompositionContainer Container { get; }

        /// <summary>Initializes the modules; returns their names in the order they were initialized.</summary>
        public IList<string> InitializeModules()
        {
            var modules = Container.GetExports<IModule, IRalnoVanModuleMetadata>().ToList();
            var byName = modules.ToDictionary(m => m.Metadata.ModuleType.Name);
            var order = new List<string>();
            var visiting = new HashSet<string>();
            foreach (var name in byName.Keys.OrderBy(n => n, StringComparer.Ordinal))
                Visit(name, byName, visiting, order);
            foreach (var name in order)
                byName[name].Value.Initialize();
            return order;
        }

        private static void Visit(string name, IDictionary<string, Lazy<IModule, IRalnoVanModuleMetadata>> modules, ISet<string> visiting, IList<string> order)
        {
            if (order.Contains(name))
                return;
            if (!visiting.Add(name))
                throw new ModuleDependencyException("Module dependencies form a cycle at " + name);
            var dependencies = modules[name].Metadata.ModuleType.GetCustomAttributes(typeof(ModuleDependencyAttribute), true).Cast<ModuleDependencyAttribute>();
            foreach (var dependency in dependencies)
            {
                if (!modules.ContainsKey(dependency.ModuleName))
                    throw new ModuleDependencyException(name + " depends on " + dependency.ModuleName + ", which is not loaded");
                Visit(dependency.ModuleName, modules, visiting, order);
            }
            visiting.Remove(name);
            order.Add(name);
        }
    }
}
