/*
 * Gives one synchronized settings instance through Default, whose FirmwareFilePath is kept per
 * user and starts as an empty string.
 */
namespace LORRIRIA.HeatNetOnline.Browser.Properties
{
	/// <summary>
	/// The program's user settings.
	/// </summary>
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized makes the single instance usable from several threads.
		/// </summary>
		private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		[global::System.Configuration.UserScopedSettingAttribute()]
		[global::System.Configuration.DefaultSettingValueAttribute("")]
		public string FirmwareFilePath
		{
			get { return ((string)(this["FirmwareFilePath"])); }
			set { this["FirmwareFilePath"] = value; }
		}
	}
}
