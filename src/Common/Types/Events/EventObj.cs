using System;

namespace Alredor.Ssm.Common.Types.Events
{
	/// <summary>
	/// An event in the console's own form.
	/// </summary>
	public class EventObj
	{
		public string Source { get; set; }
		public string Kind { get; set; }
		public DateTime Time { get; set; }
	}
}
