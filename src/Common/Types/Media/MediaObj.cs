namespace Alredor.Ssm.Common.Types.Media
{
	/// <summary>
	/// Media in the console's own form.
	/// </summary>
	public class MediaObj
	{
		public int Channel { get; set; }
		public byte[] Data { get; set; }
	}
}
