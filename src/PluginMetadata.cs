/*
 * Holds one plugin's stored settings, keyed by Path. Password holds the plain text in memory,
 * while EncrypedPassword holds the encrypted form that the registry passes to the store.
 */
using System;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager
{
	[Serializable]
	public class PluginMetadata
	{
		public string Path { get; set; }
		public DateTime RegisteredDate { get; set; }
		public int TabOrder { get; set; }
		public bool Selected { get; set; }
		public string ID { get; set; }
		public string Password { get; set; }
		public byte[] EncrypedPassword { get; set; }
		public string IP { get; set; }
		public string Port { get; set; }
		public string CustomizingText { get; set; }
	}
}
