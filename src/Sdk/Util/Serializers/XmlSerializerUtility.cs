using System.IO;
using System.Xml.Serialization;

namespace Alredor.Ssm.Sdk.Util.Serializers
{
	/// <summary>
	/// Writes an object to an XML file and reads it back with XmlSerializer.
	/// </summary>
	public static class XmlSerializerUtility
	{
		public static void Serialize<T>(T obj, string path)
		{
			using (StreamWriter writer = new StreamWriter(path))
			{
				new XmlSerializer(typeof(T)).Serialize(writer, obj);
			}
		}

		public static T Deserialize<T>(string path)
		{
			using (StreamReader reader = new StreamReader(path))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}
}
