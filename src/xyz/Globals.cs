/*
 * Static holder of string constants: a resource path, a build info file name, and seven keys for
 * platform, version, build number, configuration, date, define symbols and arguments.
 */
namespace xyz
{
	//*******************************************************
	static public class Globals
	{
		public const string RESOURCE_PATH = "BBBuild/Resources";
		public const string BUILD_INFO_FILE_NAME = "build_info";
		
		public const string PLATFOM_ID = "platform";
		public const string VERSION_ID = "version";
		public const string BUILD_ID = "build_number";
		public const string CONFIG_ID = "configuration";
		public const string DATE_ID = "build_date";
		public const string DEFINES_ID = "define_symbols";
		public const string ARGUMENTS_ID = "arguments";
	}
}
