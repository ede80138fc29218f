using System.ComponentModel.Composition;
using Alredor.Ssm.Common.Types.Events;
using Alredor.Ssm.Sdk.Extension;

namespace Alredor.Ssm.Runtime.Util.EventAdapters
{
	/// <summary>
	/// Converts the console's events to the form plugins get; exported for ConsolePluginManager.
	/// </summary>
	[Export]
	public class EventAdapter
	{
		public SsmEvent GetSsmEvent(EventObj eventObj)
		{
			return new SsmEvent { Source = eventObj.Source, Kind = eventObj.Kind, Time = eventObj.Time };
		}
	}
}
