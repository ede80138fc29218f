/*
 * Relative folder paths under plugins for plugin, SDK and runtime files, plus one shared name
 * string.
 */
namespace Alredor.Ssm.Core.Runtime.ExtensionManager.Constants
{
	public static class PluginSDKConstants
	{
		public static readonly string PLUGIN_FOLDER = @"plugins\plugins";
		public static readonly string SDK_FOLDER = @"plugins\Sdk";
		public static readonly string SDK_RUNTIME_FOLDER = @"plugins\Runtime";
        public static readonly string PLUGIN_PATH = "Plugin Path";
    }
}
