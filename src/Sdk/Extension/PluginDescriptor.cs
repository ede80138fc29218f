namespace Alredor.Ssm.Sdk.Extension
{
	/// <summary>
	/// Describes a plugin to the console.
	/// </summary>
	public class PluginDescriptor
	{
		public string Name { get; set; }
	}
}
