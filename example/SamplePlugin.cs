/*
 * A plugin that docks a label to the top of its host and rewrites the label's text whenever it
 * receives login data, an event or media. It keeps the latest of each in a field that starts as
 * "-".
 */
using System.Windows.Forms;
using Alredor.Ssm.Sdk.Extension;

namespace Example
{
	/// <summary>
	/// Shows in a label what it was handed: its login ID and address, the last event and media.
	/// </summary>
	public class SamplePlugin : Plugin
	{
		private readonly Label label = new Label { Dock = DockStyle.Fill };
		/// <summary>
		/// Set by Start and cleared by Stop; it is the only state IsStarted reports.
		/// </summary>
		private bool started;
		private string login = "-";
		private string lastEvent = "-";
		private string lastMedia = "-";

		public SamplePlugin()
		{
			Dock = DockStyle.Top;
			Height = 120;
			Controls.Add(label);
		}

		public override PluginDescriptor Descriptor
		{
			get
			{
				return new PluginDescriptor { Name = "Sample plugin" };
			}
		}

		public override bool IsStarted
		{
			get
			{
				return started;
			}
		}

		public override void Start(bool userAction)
		{
			started = true;
		}

		public override void Stop(bool userAction)
		{
			started = false;
		}

		/// <summary>
		/// The password is accepted but never shown; only the ID, address, port and custom text
		/// reach the label.
		/// </summary>
		public override void SetData(string id, string password, string ip, string port, string customizingText)
		{
			login = string.Format("{0} at {1}:{2} ({3})", id, ip, port, customizingText);
			ShowState();
		}

		public override void OnEvent(SsmEvent ssmEvent)
		{
			lastEvent = string.Format("{0} from {1} at {2:T}", ssmEvent.Kind, ssmEvent.Source, ssmEvent.Time);
			ShowState();
		}

		public override void OnMedia(SsmMedia ssmMedia)
		{
			// For the example's three-byte item on channel 1 this gives "channel 1, 3 bytes".
			lastMedia = string.Format("channel {0}, {1} bytes", ssmMedia.Channel, ssmMedia.Data.Length);
			ShowState();
		}

		/// <summary>
		/// Rebuilds all three lines each time, so one update never clears the other two.
		/// </summary>
		private void ShowState()
		{
			label.Text = string.Format("Sample plugin\nLogin: {0}\nLast event: {1}\nLast media: {2}", login, lastEvent, lastMedia);
		}
	}
}
