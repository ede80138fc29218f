/*
 * Defines the contract for persisting plugin metadata keyed by plugin path, with the records held
 * in pluginMetaList. PluginMetadataXmlStore fills that list in Connect and saves it after each
 * change. MEF exports every subclass under this type as one shared instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Xml.Serialization;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager
{
	[InheritedExport]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public abstract class PluginMetadataStore
	{
		protected IList<PluginMetadata> pluginMetaList;

		public abstract bool Connect();

		public abstract bool Add(PluginMetadata data);

		public abstract bool Update(PluginMetadata data);

		public abstract bool Delete(string pluginPath);

		public abstract ReadOnlyCollection<PluginMetadata> GetAll();

		public abstract PluginMetadata Get(string pluginPath);

		protected abstract string Path { get; }
	}
}
