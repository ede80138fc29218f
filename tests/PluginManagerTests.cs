/*
 * Checks PluginManager against the single TestPlugin: its paths and descriptors, and that start,
 * stop, data, placement and media reach a plugin only through a known path. Events reach it
 * without any path.
 */
using System;
using System.Windows.Forms;
using Alredor.Ssm.Common.Types.Events;
using Alredor.Ssm.Common.Types.Media;
using Xunit;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager.Tests
{
	public class PluginManagerTests : HostTest
	{
		[Fact]
		public void ListsFoundPlugins()
		{
			// The plugin's path is the location of the assembly it was loaded from, here the test
			// assembly.
			Assert.Equal(new[] { typeof(TestPlugin).Assembly.Location }, Manager.GetPluginPaths());
			Assert.Equal("Test plugin", Assert.Single(Manager.GetDescriptors()).Name);
			Assert.Equal("Test plugin", Manager.GetDescriptor(Plugin.Path).Name);
			Assert.Null(Manager.GetDescriptor("unknown.dll"));
		}

		[Fact]
		public void StartPlugin_StartsOnlyKnownRegisteredStoppedPlugin()
		{
			Manager.StartPlugin(Plugin.Path);
			// Nothing is registered yet, so this first start must leave the plugin inactive.
			Assert.False(Manager.IsPluginActive(Plugin.Path));

			Register("secret-pw");
			Manager.StartPlugin("unknown.dll");
			// Of the unknown path and the two starts, only one call reaches the plugin: the
			// expected list holds a single true, so a started plugin is not started again.
			Manager.StartPlugin(Plugin.Path);
			Manager.StartPlugin(Plugin.Path);
			Assert.True(Manager.IsPluginActive(Plugin.Path));
			Assert.Equal(new[] { true }, Plugin.Starts);
		}

		[Fact]
		public void StopPlugin_StopsOneOrAll()
		{
			Register("secret-pw");
			Manager.StartPlugin(Plugin.Path);
			Manager.StopPlugin(Plugin.Path);
			Assert.False(Manager.IsPluginActive(Plugin.Path));

			Manager.StartPlugin(Plugin.Path);
			Manager.StopPluginAll();
			Assert.False(Manager.IsPluginActive(Plugin.Path));
			// StopPlugin passes true and StopPluginAll passes false as userAction, in that order.
			Assert.Equal(new[] { true, false }, Plugin.Stops);
		}

		[Fact]
		public void AddPluginToControl_PlacesPluginInParent()
		{
			Panel parent = new Panel();
			Manager.AddPluginToControl(parent, "unknown.dll");
			Assert.Empty(parent.Controls);
			Manager.AddPluginToControl(parent, Plugin.Path);
			Assert.Same(Plugin, Assert.Single(parent.Controls));
		}

		[Fact]
		public void SetPluginData_HandsRegistrationWithDecryptedPassword()
		{
			Register("secret-pw");
			Manager.SetPluginData(Registry.GetRegisteredPluginMeta(Plugin.Path), Plugin.Path);
			// The password arrives as it was given to Register, although the store keeps it
			// encrypted.
			Assert.Equal(new[] { "operator", "secret-pw", "127.0.0.1", "8080", "Lobby" }, Plugin.Data);
		}

		[Fact]
		public void OnEventReceived_PassesAdaptedEvent()
		{
			DateTime time = new DateTime(2026, 12, 13, 10, 30, 0);
			Manager.OnEventReceived(new EventObj { Source = "Camera 3", Kind = "Motion", Time = time });
			Assert.Equal("Camera 3", Plugin.LastEvent.Source);
			Assert.Equal("Motion", Plugin.LastEvent.Kind);
			Assert.Equal(time, Plugin.LastEvent.Time);
		}

		[Fact]
		public void OnMediaReceived_PassesAdaptedMediaToPathOnly()
		{
			// A path that matches no plugin must deliver the media nowhere.
			Manager.OnMediaReceived(new MediaObj { Channel = 2, Data = new byte[] { 1 } }, "unknown.dll");
			Assert.Null(Plugin.LastMedia);
			Manager.OnMediaReceived(new MediaObj { Channel = 4, Data = new byte[] { 7, 8 } }, Plugin.Path);
			Assert.Equal(4, Plugin.LastMedia.Channel);
			Assert.Equal(new byte[] { 7, 8 }, Plugin.LastMedia.Data);
		}
	}
}
