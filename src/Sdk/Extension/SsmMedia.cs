namespace Alredor.Ssm.Sdk.Extension
{
	/// <summary>
	/// Media in the form handed to plugins.
	/// </summary>
	public class SsmMedia
	{
		public int Channel { get; set; }
		public byte[] Data { get; set; }
	}
}
