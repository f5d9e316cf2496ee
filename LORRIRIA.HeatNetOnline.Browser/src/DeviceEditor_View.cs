namespace LORRIRIA.HeatNetOnline.Browser
{
	/// <summary>
	/// A view that the device editor pane swaps in for the selected device.
	/// </summary>
	internal abstract class DeviceEditor_View : DevExpress.XtraEditors.XtraUserControl
	{
		public abstract Device Device { get; set; }
	}
}
