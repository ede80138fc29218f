namespace LogLib
{
	/// <summary>
	/// The part of the console that writes a log line.
	/// </summary>
	public enum LOG_TYPE
	{
		PLUGIN_META,
		PLUGIN_MAN
	}
}
