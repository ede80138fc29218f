/*
 * Builds a MEF container over the extension library, this assembly and the plugin folder, then
 * takes the manager and registry from it. If the metadata store cannot be loaded, it stops. For
 * each plugin path it registers sample login data when none is stored. It then starts the plugin,
 * hands it its registration, places it in the window and sends it one media item. One event goes
 * out after the loop, and closing the window stops every plugin.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows.Forms;
using Alredor.Ssm.Common.Types.Events;
using Alredor.Ssm.Common.Types.Media;
using Alredor.Ssm.Core.Runtime.ExtensionManager;
using Alredor.Ssm.Core.Runtime.ExtensionManager.Constants;

namespace Example
{
	/// <summary>
	/// Does the console's part: composes the library with the plugins, registers and starts each
	/// one, and shows them in a window.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			string pluginFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginSDKConstants.PLUGIN_FOLDER);
			// Created so the DirectoryCatalog below has a folder to scan; CreateDirectory does
			// nothing when the folder already exists.
			Directory.CreateDirectory(pluginFolder);
			CompositionContainer container = new CompositionContainer(new AggregateCatalog(
				new AssemblyCatalog(typeof(PluginManager).Assembly),
				new AssemblyCatalog(typeof(Program).Assembly),
				new DirectoryCatalog(pluginFolder)));
			PluginManager manager = container.GetExportedValue<PluginManager>();
			PluginRegistry registry = container.GetExportedValue<PluginRegistry>();
			// Without the store no registration can be looked up or written, so the example ends
			// here before any plugin is started.
			if (!registry.LoadPluginMetadata())
			{
				MessageBox.Show("The plugin store plugins/PluginMetadata.xml is missing.");
				return;
			}

			Form window = new Form { Text = "Extension manager example", Width = 480, Height = 240 };
			MediaObj media = new MediaObj { Channel = 1, Data = new byte[] { 0x10, 0x20, 0x30 } };
			foreach (string path in manager.GetPluginPaths())
			{
				if (registry.GetRegisteredPluginMeta(path) == null)
				{
					// Sample login data for a first start.
					registry.RegisterPluginMeta(new PluginMetadata { Path = path, RegisteredDate = DateTime.Now, ID = "operator", Password = "sample-password", IP = "127.0.0.1", Port = "8080", CustomizingText = "Front door" });
				}
				manager.StartPlugin(path);
				// Reads the registration again rather than reusing the check above, so a plugin
				// registered in this same pass gets its new entry.
				manager.SetPluginData(registry.GetRegisteredPluginMeta(path), path);
				manager.AddPluginToControl(window, path);
				// Media is sent by path, to this plugin only; the event below takes no path.
				manager.OnMediaReceived(media, path);
			}
			manager.OnEventReceived(new EventObj { Source = "Camera 1", Kind = "Motion", Time = DateTime.Now });
			// Stops the plugins when the window closes, before Application.Run returns.
			window.FormClosed += (sender, e) => manager.StopPluginAll();
			Application.Run(window);
		}
	}
}
