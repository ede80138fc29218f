using System.Diagnostics;

namespace LogLib
{
	/// <summary>
	/// Writes log lines through Trace, which is where OutputDebugString goes on Windows.
	/// </summary>
	public static class LogManager
	{
		public static void OutputDebugString(LOG_TYPE logType, SUB_LOG_TYPE subLogType, string message)
		{
			Trace.WriteLine(string.Format("[{0}][{1}] {2}", logType, subLogType, message));
		}
	}
}
