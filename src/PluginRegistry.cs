/*
 * Defines the contract for registering, updating, removing and reading plugin metadata through an
 * imported PluginMetadataStore. It is exported under this type as one shared instance, and
 * PluginManager imports it to check registration before starting a plugin.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager
{
	[InheritedExport]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public abstract class PluginRegistry
	{
		[Import]
		protected PluginMetadataStore pluginStore;

		public abstract bool LoadPluginMetadata();

		public abstract ReadOnlyCollection<PluginMetadata> GetRegisteredPluginMetas();

		public abstract void RegisterPluginMeta(PluginMetadata metadata);

		public abstract void UnRegisterPluginMeta(string pluginPath);

		public abstract PluginMetadata GetRegisteredPluginMeta(string pluginPath);

		public abstract void UpdatePluginMeta(PluginMetadata metadata);
	}
}
