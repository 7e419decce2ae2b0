// Stand-in for the Tapdaq ad SDK's TDSettings: the app's keys.
namespace Tapdaq
{
	public class TDSettings
	{
		static readonly TDSettings instance = new TDSettings();

		public string ios_applicationID;
		public string ios_clientKey;
		public string android_applicationID;
		public string android_clientKey;

		public static TDSettings getInstance()
		{
			return instance;
		}
	}
}
