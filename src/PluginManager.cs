/*
 * Holds the plugins found by MEF composition and drives them: starting and stopping them, placing
 * them in a Windows Forms control, passing them settings, and forwarding events and media. Each
 * plugin is found by comparing its Path with the given path, and reading Value creates the plugin
 * instance the first time the lookup reaches it. A plugin starts only when the registry holds its
 * metadata. Subclasses supply the conversion of raw event and media objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using LogLib;
using CommonLib;
using Alredor.Ssm.Common.Types.Media;
using Alredor.Ssm.Common.Types.Events;
using Alredor.Ssm.Sdk.Extension;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager
{
	/// <summary>
	/// Subclasses are exported as PluginManager, and the Shared policy makes the container hand out
	/// one instance.
	/// </summary>
	[InheritedExport]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public abstract class PluginManager
	{
		/// <summary>
		/// AllowRecomposition lets the container replace this list when the set of available
		/// plugins changes after composition.
		/// </summary>
		[ImportMany(typeof(Plugin), AllowRecomposition = true)]
		protected List<Lazy<Plugin>> PluginList;

		[Import]
		protected PluginRegistry PluginRegistry;

		public abstract SsmEvent GetSsmEventFromEventObj(EventObj eventObj);

		public abstract SsmMedia GetSsmMediaFromMediaObj(MediaObj medObj);

		public void StartPlugin(string path)
		{
			try
			{
				if (!CanPluginBeStarted(path))
				{
					return;
				}
				// CanPluginBeStarted has already found this plugin, so the result is not checked
				// for null.
				Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == path);
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_MAN, SUB_LOG_TYPE.DEBUG, string.Format("Trying to start plugin {0}", plugin.Value.Descriptor.Name));
				plugin.Value.Start(true);
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_MAN, SUB_LOG_TYPE.DEBUG, string.Format("Plugin Started {0}", plugin.Value.Descriptor.Name));
			}
			catch (Exception ep)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Exception in Start Plugin");
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.ToString());
			}
		}

		public void StopPlugin(string pluginPath)
		{
			Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == pluginPath);
			try
			{
				if (plugin != null && plugin.Value != null && plugin.Value.IsStarted)
				{
					plugin.Value.Stop(true);
				}
			}
			catch (Exception ep)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Exception in Stop Plugin");
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.ToString());
			}
		}

		/// <summary>
		/// Each plugin is stopped inside its own try, so a failure in one still lets the rest be
		/// stopped. Only started plugins are stopped.
		/// </summary>
		public void StopPluginAll()
		{
			foreach (var plugin in PluginList)
			{
				try
				{
					if (plugin != null && plugin.Value.IsStarted)
					{
						plugin.Value.Stop(false);
					}
				}
				catch (Exception ep)
				{
					LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Exception in Stop All Plugin");
					LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.ToString());
				}
			}
		}

		public bool IsPluginActive(string path)
		{
			Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == path);
			return plugin != null && plugin.Value.IsStarted;
		}

		public void AddPluginToControl(Control parent, string pluginPath)
		{
			Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == pluginPath);
			if (plugin != null)
			{
				parent.Controls.Add(plugin.Value);
			}
		}

		public void SetPluginData(PluginMetadata metaInfo, string pluginPath)
		{
			Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == pluginPath);
			if (plugin != null)
			{
				// The password is whatever metaInfo holds; when metaInfo comes from the registry's
				// read methods, it is already decrypted.
				plugin.Value.SetData(metaInfo.ID, metaInfo.Password, metaInfo.IP, metaInfo.Port, metaInfo.CustomizingText);
			}
		}

		public List<PluginDescriptor> GetDescriptors()
		{
			List<PluginDescriptor> descs = new List<PluginDescriptor>();
			try
			{
				foreach (Lazy<Plugin> plugin in PluginList)
				{
					descs.Add(plugin.Value.Descriptor);
				}
			}
			catch (Exception ep)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Exception in Get Descriptors");
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.ToString());
			}
			return descs;
		}

		/// <summary>
		/// For an unknown path the lookup returns null and reading Descriptor throws, which is
		/// logged before null is returned.
		/// </summary>
		public PluginDescriptor GetDescriptor(string path)
		{
			PluginDescriptor desc = null;
			try
			{
				Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == path);
				desc = plugin.Value.Descriptor;
			}
			catch (Exception ep)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Exception in Get Descriptor");
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.ToString());
			}
			return desc;
		}

		public List<string> GetPluginPaths()
		{
			List<string> pluginPaths = new List<string>();
			try
			{
				foreach (Lazy<Plugin> plugin in PluginList)
				{
					// Several plugins can share a Path, so each path is listed once, in order of
					// first appearance.
					if (!pluginPaths.Exists(path => plugin.Value.Path == path))
					{
						pluginPaths.Add(plugin.Value.Path);
					}
				}
			}
			catch (Exception ep)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Exception in Get Paths");
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.ToString());
			}
			return pluginPaths;
		}

		/// <summary>
		/// Checks three things in order: the plugin exists, it is not already running, and the
		/// registry holds metadata for its path. The method is virtual, so subclasses may replace
		/// these checks.
		/// </summary>
		protected virtual bool CanPluginBeStarted(string pluginPath)
		{
			Lazy<Plugin> plugin = PluginList.Find(p => p.Value.Path == pluginPath);
			if (plugin == null)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Given plugin does not exist.");
				return false;
			}
			if (plugin.Value.IsStarted)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Given plugin already started.");
				return false;
			}
			PluginMetadata meta = PluginRegistry.GetRegisteredPluginMeta(pluginPath);
			if (meta == null)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMANAGER] Given plugin is not registered in the system.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The event is converted once and the same object goes to every plugin. There is no catch
		/// here, so an exception from one plugin stops delivery to later ones and reaches the
		/// caller.
		/// </summary>
		public void OnEventReceived(EventObj eventObj)
		{
			SsmEvent ssmEvent = GetSsmEventFromEventObj(eventObj);
			foreach (var plugin in PluginList)
			{
				plugin.Value.OnEvent(ssmEvent);
			}
		}

		/// <summary>
		/// Media is converted even when no plugin has the path, and only the matching plugin
		/// receives it.
		/// </summary>
		public void OnMediaReceived(MediaObj medObj, string pluginPath)
		{
			SsmMedia ssmMedia = GetSsmMediaFromMediaObj(medObj);
			Lazy<Plugin> plugin = PluginList.Find((p) => p.Value.Path == pluginPath);
			if (plugin != null)
			{
				plugin.Value.OnMedia(ssmMedia);
			}
		}
	}
}
