/*
 * Keeps plugin metadata records in an XML file and holds them in memory in the inherited list,
 * with Path as the key. Connect must succeed first, because until it fills the list every add,
 * update and delete returns false and every read returns null. Each change is made in memory and
 * then written out by Save. If the write throws, the change is undone so the list matches the file
 * again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using CommonLib;
using LogLib;
using Alredor.Ssm.Sdk.Util.ExtensionMethods;
using Alredor.Ssm.Sdk.Util.Serializers;


namespace Alredor.Ssm.Core.Runtime.ExtensionManager.Console
{
	public class PluginMetadataXmlStore : PluginMetadataStore
	{
		public PluginMetadataXmlStore()
		{

		}

		/// <summary>
		/// Built from the application domain's base directory, so the file is found next to the
		/// running program whatever the current working directory is.
		/// </summary>
		protected override string Path
		{
			get
			{
				return string.Format("{0}\\plugins\\PluginMetadata.xml", AppDomain.CurrentDomain.BaseDirectory);
			}
		}

		/// <summary>
		/// Returns false after logging when the store is not connected or when a record with the
		/// same Path already exists, so Add keeps Path unique.
		/// </summary>
		public override bool Add(PluginMetadata data)
		{
			if (this.pluginMetaList == null)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata add fails.");
				return false;
			}
			var pluginMetas = from item in pluginMetaList
							  where item.Path == data.Path
							  select item;
			if (pluginMetas.Count() > 0)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata add fails.");
				return false;
			}
			pluginMetaList.Add(data);
			// The item is already in memory before Save, so it is taken out again if saving fails.
			try
			{
				this.Save();
			}
			catch (Exception)
			{
				pluginMetaList.Remove(data);
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata add fails.");
				return false;
			}
			return true;
		}



		public override bool Update(PluginMetadata data)
		{
			if (this.pluginMetaList == null)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata update fails.");
				return false;
			}
			var pluginMetas = from item in pluginMetaList
							  where item.Path == data.Path
							  select item;
			if (pluginMetas.Count() < 1)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata update fails.");
				return false;
			}
			// Only the first match is used. Because Add refuses duplicate paths, further matches
			// can come only from the file itself.
			PluginMetadata stored = pluginMetas.ElementAt(0);
			// The deep copy keeps the old values so they can be put back. The stored object itself
			// stays in the list, so existing references to it remain valid.
			PluginMetadata old = stored.DeepCopy();
			try
			{
				// Copies every public property of data onto the stored object, Path included, so
				// the caller's object replaces all stored values.
				SetProperties(data, stored);
				this.Save();
			}
			catch (Exception)
			{
				SetProperties(old, stored);
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata update fails.");
				return false;
			}
			return true;
		}



		public override bool Delete(string path)
		{
			if (this.pluginMetaList == null)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata delete fails.");
				return false;
			}
			var pluginMetas = from item in pluginMetaList
							  where item.Path == path
							  select item;
			if (pluginMetas.Count() < 1)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata delete fails.");
				return false;
			}
			// The index is taken before removal so that a failed save can reinsert the record at
			// the same position, keeping the list's order.
			PluginMetadata deleted = pluginMetas.ElementAt(0);
			int index = pluginMetaList.IndexOf(deleted);
			try
			{
				pluginMetaList.Remove(deleted);
				this.Save();
			}
			catch (Exception)
			{
				pluginMetaList.Insert(index, deleted);
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETASTORE] Metadata delete fails.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// A missing file is reported by throwing inside the try, so it ends in the same catch as a
		/// failed deserialization: the error is logged and false is returned. On failure the list
		/// keeps what it held before.
		/// </summary>
		public override bool Connect()
		{
			try
			{
				if (!System.IO.File.Exists(Path))
				{
					LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "Error-Plugin SDK Store doesn't exist.");
					LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETADATAXMLSTORE] Exception Logging from Connect. \n\n");
					throw new Exception("IDS_CMS_PLUGINSDK_STORE_NOT_EXIST");
				}
				this.pluginMetaList = XmlSerializerUtility.Deserialize<List<PluginMetadata>>(Path);
			}
			catch (Exception ep)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, ep.Message);
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETADATAXMLSTORE] Exception Logging from Connect. \n\n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns deep copies, so callers can change the items without touching the stored
		/// records. It returns null when not connected but an empty collection when copying throws.
		/// </summary>
		public override ReadOnlyCollection<PluginMetadata> GetAll()
		{
			try
			{
				if (this.pluginMetaList == null)
				{
					return null;
				}
				return this.pluginMetaList.DeepCopy().ToList().AsReadOnly();

			}
			catch (Exception)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETADATAXMLSTORE] Exception in GetAll");
				return new List<PluginMetadata>().AsReadOnly();
			}
		}

		public override PluginMetadata Get(string path)
		{
			try
			{
				if (this.pluginMetaList == null)
				{
					return null;
				}

				var pluginMetas = from item in pluginMetaList
								  where item.Path == path
								  select item;
				if (pluginMetas.Count() < 1)
				{
					return null;
				}
				return pluginMetas.ElementAt(0).DeepCopy();
			}
			catch (Exception)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "Exception while getting plugin metadata");
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETADATAXMLSTORE] Exception logging from Get. \n\n");
				return null;
			}
		}

		/// <summary>
		/// Copies each public property of source by name onto the same-named property of target
		/// through reflection. Errors are logged and not passed on.
		/// </summary>
		private void SetProperties(object source, object target)
		{
			try
			{
				Type type = target.GetType();
				foreach (PropertyInfo sourceProperty in source.GetType().GetProperties())
				{
					MethodInfo getter = sourceProperty.GetGetMethod();
					MethodInfo setter = type.GetProperty(sourceProperty.Name).GetSetMethod();
					object value = getter.Invoke(source, null);
					setter.Invoke(target, new[] { value });
				}
			}
			catch (Exception)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETADATAXMLSTORE] Exception in SetProperties");
			}
		}

		/// <summary>
		/// Writes the whole list, not just the changed record, to Path in one call.
		/// </summary>
		private void Save()
		{
			try
			{
				// The list comes from deserializing a List, so the cast holds; errors are logged
				// and passed on, so callers are told of a failed write.
				XmlSerializerUtility.Serialize<List<PluginMetadata>>(this.pluginMetaList as List<PluginMetadata>, Path);
			}
			catch (Exception)
			{
				LogManager.OutputDebugString(LOG_TYPE.PLUGIN_META, SUB_LOG_TYPE.ERROR, "[PLUGINMETADATAXMLSTORE] Exception in Save");
				throw;
			}
		}
	}
}
