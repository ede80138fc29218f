/*
 * Each test class derives from HostTest. Its constructor resets the store file to an empty list,
 * composes the library with the test assembly, and takes the manager, registry and test plugin
 * from the container. All tests share one store path on disk, so parallel test runs are turned
 * off.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Alredor.Ssm.Sdk.Extension;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alredor.Ssm.Core.Runtime.ExtensionManager.Tests
{
	/// <summary>
	/// Composes the library with the test plugin as a host does, over an empty store file.
	/// </summary>
	public abstract class HostTest
	{
		protected static readonly string StorePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plugins", "PluginMetadata.xml");
		protected static readonly string EmptyStore = "<?xml version=\"1.0\"?><ArrayOfPluginMetadata />";

		protected PluginManager Manager;
		protected PluginRegistry Registry;
		protected TestPlugin Plugin;

		protected HostTest()
		{
			// Written before composition and loading, so every test starts with no registrations,
			// whatever an earlier test left behind.
			File.WriteAllText(StorePath, EmptyStore);
			CompositionContainer container = new CompositionContainer(new AggregateCatalog(
				new AssemblyCatalog(typeof(PluginManager).Assembly),
				new AssemblyCatalog(typeof(HostTest).Assembly)));
			Manager = container.GetExportedValue<PluginManager>();
			Registry = container.GetExportedValue<PluginRegistry>();
			// GetExportedValue throws unless exactly one Plugin export exists, which here is
			// TestPlugin.
			Plugin = (TestPlugin)container.GetExportedValue<Plugin>();
			Assert.True(Registry.LoadPluginMetadata());
		}

		/// <summary>
		/// Registers the test plugin under its own path with fixed login data and the given
		/// password. It returns the same object, so tests can change it and pass it to
		/// UpdatePluginMeta.
		/// </summary>
		protected PluginMetadata Register(string password)
		{
			PluginMetadata meta = new PluginMetadata { Path = Plugin.Path, RegisteredDate = DateTime.Now, ID = "operator", Password = password, IP = "127.0.0.1", Port = "8080", CustomizingText = "Lobby" };
			Registry.RegisterPluginMeta(meta);
			return meta;
		}
	}
}
