using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Alredor.Ssm.Sdk.Util.ExtensionMethods
{
	public static class ObjectExtensions
	{
		/// <summary>
		/// Copies a [Serializable] object graph through a binary round trip, so the copy shares no
		/// references with the source.
		/// </summary>
		public static T DeepCopy<T>(this T source)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
