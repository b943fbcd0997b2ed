/*
 * Describes one traceback integration to its base class through fixed values: a short key, a
 * display name, a version string and native library paths for both mobile platforms; a private
 * lazily created singleton holds the instance.
 */
namespace Soomla.Traceback.Integrations {
	/// <summary>
	/// AdMob traceback module for Soomla.
	/// https://www.google.com/admob/
	/// </summary>
	public class AdMobTracebackIntegration : NativeTracebackIntegration {
		private const string TAG = "SoomlaTraceback AdMobIntegration"; // used for Log messages

		private static AdMobTracebackIntegration instance = null;

		private AdMobTracebackIntegration() { }

		/// <summary>
		/// Built on first read and reused afterward; the private constructor leaves this getter the
		/// only source of an instance.
		/// </summary>
		private static AdMobTracebackIntegration Instance {
			get {
				if (instance == null) {
					instance = new AdMobTracebackIntegration();
				}
				
				return instance;
			}
		}

		public override string GetIntegrationName() {
			return "admob";
		}

		public override string GetIntegrationDisplayName() {
			return "AdMob";
		}

		public override string GetIntegrationVersion() {
			return "4.0.4";
		}
		
		/// <summary>
		/// The iOS static library comes first, then the Android jar.
		/// </summary>
		public override string[] GetDependencies() {
			return new string[] { "Plugins/iOS/SoomlaTraceback/libAdMobTracebackIntegration.a", "Plugins/Android/SoomlaTraceback/libs/AdMobTracebackIntegration.jar"};
		}
		
		public override string GetiOSClassName() {
			return "";
		}
		
		public override string GetAndroidClassName() {
			return "";
		}
	}
}
