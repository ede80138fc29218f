/*
 * Sits between callers and the metadata store, encrypting passwords with StrongPW on the way in
 * and decrypting them on the way out. A refused or failed write is rethrown wrapped in a new
 * exception. LoadPluginMetadata only connects the store.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using CommonLib;
using LogLib;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager
{
	public class ConsolePluginRegistry : PluginRegistry
	{
		[ImportingConstructor]
		public ConsolePluginRegistry(PluginMetadataStore pluginStore)
		{
			this.pluginStore = pluginStore;
		}

		public override ReadOnlyCollection<PluginMetadata> GetRegisteredPluginMetas()
		{
			try
			{
				StrongPW strongPw = new StrongPW();
				ReadOnlyCollection<PluginMetadata> metaList = pluginStore.GetAll();
				// GetAll returns copies, so filling Password and clearing EncrypedPassword here
				// changes only the returned items, not the stored records.
				foreach (PluginMetadata data in metaList)
				{
					if (data.EncrypedPassword != null)
					{
						data.Password = strongPw.DecryptPW(data.EncrypedPassword);
						data.EncrypedPassword = null;
					}
				}
				return metaList;
			}
			catch (Exception ep)
			{
				throw ep;
			}
		}

		public override void RegisterPluginMeta(PluginMetadata metadata)
		{
			try
			{
				StrongPW strongPw = new StrongPW();
				// This changes the caller's object: the encrypted bytes are set and Password is
				// cleared to empty before the object reaches the store.
				if (metadata.Password != null && metadata.Password != string.Empty)
				{
					metadata.EncrypedPassword = strongPw.EncryptPW(metadata.Password);
					metadata.Password = string.Empty;
				}
				if (!pluginStore.Add(metadata))
				{
					throw new Exception("[CONSOLEPLUGINREGISTRY] Plugin metadata not stored");
				}
			}
			catch (Exception ep)
			{
				throw new Exception("ERROR_REGSTR_PLUGIN", ep);
			}
		}

		public override void UpdatePluginMeta(PluginMetadata metadata)
		{
			try
			{
				StrongPW strongPw = new StrongPW();
				// When Password is null or empty, the object's current EncrypedPassword is stored
				// as it stands, because the store copies every property.
				if (metadata.Password != null && metadata.Password != string.Empty)
				{
					metadata.EncrypedPassword = strongPw.EncryptPW(metadata.Password);
					metadata.Password = string.Empty;
				}
				if (!pluginStore.Update(metadata))
				{
					throw new Exception("[CONSOLEPLUGINREGISTRY] Plugin metadata not updated");
				}
			}
			catch (Exception ep)
			{
				throw new Exception("ERROR_UPDATE_PLUGIN", ep);
			}
		}

		public override void UnRegisterPluginMeta(string pluginPath)
		{
			try
			{
				if (!pluginStore.Delete(pluginPath))
				{
					throw new Exception("[CONSOLEPLUGINREGISTRY] Plugin metadata not deleted");
				}
			}
			catch (Exception ep)
			{
				throw new Exception("[CONSOLEPLUGINREGISTRY]Exception While Unregister plugin", ep);
			}
		}

		public override bool LoadPluginMetadata()
		{
			return pluginStore.Connect();
		}

		public override PluginMetadata GetRegisteredPluginMeta(string pluginPath)
		{
			StrongPW strongPw = new StrongPW();
			PluginMetadata data = pluginStore.Get(pluginPath);
			if (data != null && data.EncrypedPassword != null)
			{
				data.Password = strongPw.DecryptPW(data.EncrypedPassword);
				data.EncrypedPassword = null;
			}
			return data;
		}
	}
}
