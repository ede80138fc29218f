/*
 * A plugin for the tests that records every call. It keeps the userAction flag of each Start and
 * Stop in order, the five SetData values, and the last event and media it received, all in public
 * fields the tests read.
 */
using System.Collections.Generic;
using Alredor.Ssm.Sdk.Extension;

namespace Alredor.Ssm.Core.Runtime.ExtensionManager.Tests
{
	/// <summary>
	/// A plugin that records what the manager hands it.
	/// </summary>
	public class TestPlugin : Plugin
	{
		/// <summary>
		/// Only Start and Stop change it, so IsStarted tells whether the later of the two was a
		/// start.
		/// </summary>
		private bool started;

		public List<bool> Starts = new List<bool>();
		public List<bool> Stops = new List<bool>();
		public string[] Data;
		public SsmEvent LastEvent;
		public SsmMedia LastMedia;

		public override PluginDescriptor Descriptor
		{
			get
			{
				return new PluginDescriptor { Name = "Test plugin" };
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
			Starts.Add(userAction);
			started = true;
		}

		public override void Stop(bool userAction)
		{
			Stops.Add(userAction);
			started = false;
		}

		public override void SetData(string id, string password, string ip, string port, string customizingText)
		{
			// Keeps the arguments in call order, so a test can compare them with a single array.
			Data = new[] { id, password, ip, port, customizingText };
		}

		public override void OnEvent(SsmEvent ssmEvent)
		{
			LastEvent = ssmEvent;
		}

		public override void OnMedia(SsmMedia ssmMedia)
		{
			LastMedia = ssmMedia;
		}
	}
}
