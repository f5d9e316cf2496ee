/*
 * Defines the known device models, each with display text in its Description attribute, plus
 * shared constants for two file names and two default passwords.
 */
namespace LORRIRIA.Digi
{
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;

	public enum DigiModel
	{
		/// <summary>
		/// Sits at -1, below every real model value.
		/// </summary>
		[Description("---")]
		Invalid = -1,

		[Description("DC-ME-Y402-C (NS9210) 4MB/8MB")]
		ME_9210_4x8 = 0,

		[Description("DC-ME-01T-C (NS7520) 2MB/4MB")]
		ME_7520_2x4 = 1,

	} // End enum DigiModel

	public static class ConnectMe
	{
		 public const string RomFileName = "rom.bin";
		 public const string ImageFileName = "image.bin";
		 public const string DefaultPassword_R1 = "password";
		 public const string DefaultPassword_R2 = "Netsilicon";
	}
}
