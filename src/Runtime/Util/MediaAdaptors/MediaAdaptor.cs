using System.ComponentModel.Composition;
using Alredor.Ssm.Common.Types.Media;
using Alredor.Ssm.Sdk.Extension;

namespace Alredor.Ssm.Runtime.Util.MediaAdaptors
{
	/// <summary>
	/// Converts the console's media to the form plugins get; exported for ConsolePluginManager.
	/// </summary>
	[Export]
	public class MediaAdaptor
	{
		public SsmMedia GetSsmMedia(MediaObj medObj)
		{
			return new SsmMedia { Channel = medObj.Channel, Data = medObj.Data };
		}
	}
}
