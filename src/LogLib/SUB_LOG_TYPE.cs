namespace LogLib
{
	/// <summary>
	/// The level of a log line.
	/// </summary>
	public enum SUB_LOG_TYPE
	{
		ERROR,
		DEBUG
	}
}
