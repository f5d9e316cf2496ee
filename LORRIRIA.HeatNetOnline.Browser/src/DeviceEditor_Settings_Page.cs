namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// A tab page of the settings view; the view asks it to save before the user leaves it.
	/// </summary>
	internal abstract class DeviceEditor_Settings_Page : DevExpress.XtraEditors.XtraUserControl
	{
		public abstract bool SettingsChanged { get; }

		public abstract bool Save();
	}
}
