namespace LORRIRIA.HeatNetOnline
{
	/// <summary>This class contains helper methods for dealing with a Device object [a field layout]</summary>
	public static class DeviceHelper
	{
		/// <summary>Compares all fields to determine if the network of two devices differs</summary>
		/// <param name="device1">The first device</param>
		/// <param name="device2">The second device</param>
		/// <returns>True if the networks differ</returns>
		/// <remarks>If exactly one device is null, the method returns true; if both are null, it returns false</remarks>
		public static bool NetworkChanged(Device device1, Device device2)
		{
			// The null checks come first so NetworkEquals is called only with two devices. Two
			// nulls count as the same network.
			if (device1 == null && device2 == null) return false;
			if (device1 == null) return true;
			if (device2 == null) return true;
			return !device1.NetworkEquals(device2);
		}
	}
}
