/*
 * Supplies the conversion of raw event and media objects into the SDK's SsmEvent and SsmMedia
 * types, which the base PluginManager needs before handing them to plugins. Both adapters come
 * from MEF through the importing constructor, and each method just delegates to one of them.
 */
using System.ComponentModel.Composition;
using Alredor.Ssm.Sdk.Extension;
using System.Windows.Forms;
using Alredor.Ssm.Common.Types.Events;
using Alredor.Ssm.Runtime.Util;
using CommonLib;
using Alredor.Ssm.Common.Types.Media;
using Alredor.Ssm.Runtime.Util.EventAdapters;
using Alredor.Ssm.Runtime.Util.MediaAdaptors;
using LogLib;


namespace Alredor.Ssm.Core.Runtime.ExtensionManager
{
	public sealed class ConsolePluginManager : PluginManager
	{
		private EventAdapter eventAdapter;
		private MediaAdaptor mediaAdaptor;

		[ImportingConstructor]
		public ConsolePluginManager(
		    EventAdapter eventAdapter,
		    MediaAdaptor mediaAdaptor)
		{
			this.eventAdapter = eventAdapter;
			this.mediaAdaptor = mediaAdaptor;
		}

		public override SsmEvent GetSsmEventFromEventObj(EventObj eventObj)
		{
			return eventAdapter.GetSsmEvent(eventObj);
		}

		public override SsmMedia GetSsmMediaFromMediaObj(MediaObj medObj)
		{
			return mediaAdaptor.GetSsmMedia(medObj);
		}
	}

}
