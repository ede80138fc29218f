using System.ComponentModel.Composition;
using System.Windows.Forms;

namespace Alredor.Ssm.Sdk.Extension
{
	/// <summary>
	/// Base of every plugin: a control the console places in its window, exported to MEF as this
	/// type.
	/// </summary>
	[InheritedExport(typeof(Plugin))]
	public abstract class Plugin : UserControl
	{
		/// <summary>
		/// The file the plugin's assembly was loaded from; the key of its registration.
		/// </summary>
		public string Path
		{
			get
			{
				return GetType().Assembly.Location;
			}
		}

		public abstract PluginDescriptor Descriptor { get; }

		public abstract bool IsStarted { get; }

		public abstract void Start(bool userAction);

		public abstract void Stop(bool userAction);

		public abstract void SetData(string id, string password, string ip, string port, string customizingText);

		public abstract void OnEvent(SsmEvent ssmEvent);

		public abstract void OnMedia(SsmMedia ssmMedia);
	}
}
