/*
 * Bit flags that select which pieces of device information apply. Version joins the four version
 * bits, and All adds ProductID to them.
 */
using System;

namespace LORRIRIA.HeatNetOnline
{
	[Flags]
	public enum DeviceInfoFlags : uint
	{
		None				= 0,
		ProductID			= 1 << 0,
		VersionMajor		= 1 << 1,
		VersionMinor		= 1 << 2,
		VersionRevision		= 1 << 3,
		VersionBuild		= 1 << 4,
		Version				= VersionMajor | VersionMinor | VersionRevision | VersionBuild,
		All					= ProductID | Version,
	}
}
