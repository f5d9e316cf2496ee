/*
 * Declares shared pieces of the HeatNetOnline namespace: delegate signatures for device, status
 * message and progress events, fixed home server defaults, the supported device models, IPv4
 * address classes and the web service endpoints.
 */
using LORRIRIA.HeatNetOnline;
using System.ComponentModel;
using System.Windows.Forms;

#region Delegates

namespace LORRIRIA.HeatNetOnline
{
	public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);

	public delegate void StatusMessageEventHandler(object sender, StatusMessageEventArgs args);
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);
}

#endregion

#region HomeServer

namespace LORRIRIA.HeatNetOnline
{
	public static class HomeServer
	{
		public const int	DefaultIPPort	= 80;
		public const string	DefaultPassword	= "PLACEHOLDER_PASSWORD";
	}
}

#endregion

#region HeatNetDevice

namespace LORRIRIA.HeatNetOnline
{
	public enum DeviceModel
	{
		/// <summary>
		/// Each model carries its display text in a Description attribute. Invalid uses -1 so that
		/// it lies outside the zero-based numbers of the real models.
		/// </summary>
		[Description("---")]
		Invalid	= -1,
		[Description("ME9210 4/8 (A)")]
		A		= 0,
		[Description("ME7520 2/8 (B)")]
		B		= 1,
	}
}

#endregion

namespace LORRIRIA.HeatNetOnline
{
    public enum IPv4AddressClass
    {
        A   = 0,
        B   = 1,
        C   = 2,
        D   = 3,
        E   = 4,
    }
}

#region WebService

namespace LORRIRIA.HeatNetOnline
{
	public static class WebService
	{
		public const string Url						= "http://service.example/heatnet/service.asmx";
		public const string SendHeatNetUrl			= "http://service.example/heatnet/service.asmx/SendHeatNet";
		public const string CommissionUrl			= "http://service.example/heatnet/HeatNetOnline/Commission.html";
	}
}

#endregion
