using System;

namespace Alredor.Ssm.Sdk.Extension
{
	/// <summary>
	/// An event in the form handed to plugins.
	/// </summary>
	public class SsmEvent
	{
		public string Source { get; set; }
		public string Kind { get; set; }
		public DateTime Time { get; set; }
	}
}
