/*
 * Checks the library's parsers, formatters and readers one at a time, with no network or device.
 * Each [Fact] runs on its own. The helpers Info and Stdio build in memory the inputs the tests
 * need: Info fills an ADDP device record through reflection so a Device can be built from chosen
 * vendor data, and Stdio lays out a status-port reply with a chosen declared length. The only
 * outside state is a fresh temporary folder, which the firmware test removes in its finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using LORRIRIA.Digi;
using LORRIRIA.Digi.Addp;
using LORRIRIA.HeatNetOnline;
using Xunit;

namespace LORRIRIA.Tests
{
  public class LibraryTests
  {
    /// <summary>
    /// Builds a record with a fixed MAC. Given vendor data, it copies the ASCII text into a
    /// 255-byte buffer, stores the length as one byte and adds the VendorData flag, so the text
    /// must fit in 255 characters. Given null, the valid-data flags are left as they are.
    /// </summary>
    static AddpDeviceInfo Info(string vendorData)
    {
      // Kept in an object variable so that every reflection write lands on the one instance that
      // is cast back at the end.
      object info = new AddpDeviceInfo();
      Fake.SetField(info, "m_macAddress", new AddpMACAddress("00:40:9D:01:02:03"));
      if (vendorData != null)
      {
        byte[] data = new byte[255];
        Encoding.ASCII.GetBytes(vendorData).CopyTo(data, 0);
        object vd = new AddpVendorData();
        Fake.SetField(vd, "m_data", data);
        Fake.SetField(vd, "m_length", (byte)vendorData.Length);
        Fake.SetField(info, "m_vendorData", vd);
        Fake.SetField(info, "m_validDataFlags", AddpInfoValidFlags.MACAddress | AddpInfoValidFlags.VendorData);
      }
      return (AddpDeviceInfo)info;
    }

    [Fact]
    public void DeviceParsesVendorData()
    {
      // The fields are split at 0x1F. The fourth and fifth fields, 2 and 5, come out as version
      // 2.05, the sixth, b, is appended as -b, and the seventh is the build.
      var device = new Device(0x44564B54, Device.AddpVendorGuid_R2, Info("1\x1f" + "1\x1f" + "7\x1f" + "2\x1f" + "5\x1f" + "b\x1f" + "1234"));
      Assert.Equal(DigiModel.ME_7520_2x4, device.Model);
      Assert.Equal(DeviceModel.B, device.DeviceModel);
      Assert.Equal("2.05-b", device.Version);
      Assert.Equal("1234", device.Build);
      Assert.Equal(DeviceInfoFlags.Version, device.DeviceInfoFlags & DeviceInfoFlags.Version);

      var noRevision = new Device(0x44564B54, Device.AddpVendorGuid_R2, Info("1\x1f" + "1\x1f" + "7\x1f" + "2\x1f" + "5\x1f" + "\x1f" + "1234"));
      Assert.Equal("2.05", noRevision.Version);
      Assert.Equal("1234", noRevision.Build);

      // Changing the first two fields from 1,1 to 2,0 gives an invalid model, and then no version
      // is reported.
      var other = new Device(0x44564B54, Device.AddpVendorGuid_R2, Info("2\x1f" + "0\x1f" + "7\x1f" + "2\x1f" + "5\x1f" + "b\x1f" + "1234"));
      Assert.Equal(DeviceModel.Invalid, other.DeviceModel);
      Assert.Equal(string.Empty, other.Version);

      var old = new Device(0x44564B54, Device.AddpVendorGuid_R1, Info(null));
      Assert.Equal(DeviceModel.A, old.DeviceModel);
      Assert.Equal(DeviceInfoFlags.None, old.DeviceInfoFlags);
    }

    [Fact]
    public void FirmwareFileRoundTripAndRefusals()
    {
      // A GUID-named folder keeps runs apart; the finally block deletes it and everything in it,
      // even when an assertion fails.
      string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      try
      {
        byte[] image = new byte[3000];
        new Random(1).NextBytes(image);
        string imagePath = Path.Combine(folder, ConnectMe.ImageFileName);
        File.WriteAllBytes(imagePath, image);
        // The test expects Create to write firmware.hnfa into the folder that holds the image.
        FirmwareFile.Create(Device.AddpVendorGuid_R1, imagePath, "firmware", "Release 2.05");
        string path = Path.Combine(folder, "firmware.hnfa");

        using (var file = new FirmwareFile(Device.AddpVendorGuid_R1, path))
        {
          Assert.Equal("Release 2.05", file.Description);
          Assert.Equal(ConnectMe.ImageFileName, file.FileName);
          Assert.Equal(image.Length, file.Length);
          var read = new MemoryStream();
          // Reads in 1024-byte pieces until Read returns 0: the 3000 bytes take two full reads,
          // one read of 952 bytes, then a read of 0.
          byte[] buffer = new byte[1024];
          int count;
          while ((count = file.Read(buffer, 0, buffer.Length)) > 0) read.Write(buffer, 0, count);
          Assert.Equal(image, read.ToArray());
        }

        Assert.False(FirmwareFile.IsValid(Device.AddpVendorGuid_R2, path));
        byte[] bytes = File.ReadAllBytes(path);
        // Flipping every bit of the byte 40 from the end must make the reader refuse the file with
        // InvalidDataException as soon as it is opened.
        bytes[bytes.Length - 40] ^= 0xFF;
        File.WriteAllBytes(path, bytes);
        var ex = Record.Exception(() => new FirmwareFile(Device.AddpVendorGuid_R1, path));
        Assert.IsType<InvalidDataException>(ex);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void MonthDayTimeParsesAndRefuses()
    {
      // Parse accepts unpadded fields, and ToString pads each one to two digits.
      Assert.Equal("01/31 08:05:09", MonthDayTime.Parse("1/31 8:5:9").ToString());
      Assert.Equal("12/25 23:59:59", MonthDayTime.Parse("12/25 23:59:59").ToString());
      MonthDayTime mdt;
      // February 30, month 13 and a doubled space between date and time are all refused.
      Assert.False(MonthDayTime.TryParse("02/30 00:00:00", out mdt));
      Assert.False(MonthDayTime.TryParse("13/01 00:00:00", out mdt));
      Assert.False(MonthDayTime.TryParse("03/15  08:05:09", out mdt));

      // The fields are month, week of month and weekday; a week of 6 and a weekday of 7 are
      // refused.
      Assert.Equal("03,2,0 02:00:00", MonthWeekDayTime.Parse("3,2,0 2:00:00").ToString());
      MonthWeekDayTime mwdt;
      Assert.False(MonthWeekDayTime.TryParse("03,6,0 02:00:00", out mwdt));
      Assert.False(MonthWeekDayTime.TryParse("03,2,7 02:00:00", out mwdt));
    }

    [Fact]
    public void AddressesParseAndFormat()
    {
      // Parsing ignores case. ToString gives uppercase with colons by default, N drops the
      // separators and D uses dashes.
      var mac = MACAddress.Parse("00:40:9d:1a:2b:3c");
      Assert.Equal("00:40:9D:1A:2B:3C", mac.ToString());
      Assert.Equal("00409D1A2B3C", mac.ToString("N"));
      Assert.Equal("00-40-9D-1A-2B-3C", mac.ToString("D"));
      MACAddress bad;
      Assert.False(MACAddress.TryParse("00:40:9D:1A:2B", out bad));
      Assert.False(MACAddress.TryParse("00:40:9D:1A:2B:3G", out bad));

      // The ADDP MAC type pads a one-digit group to two digits and throws FormatException when
      // there are too few groups.
      Assert.Equal("00:40:9D:1A:2B:3C", new AddpMACAddress("0:40:9d:1a:2b:3c").ToString());
      Assert.Throws<FormatException>(() => new AddpMACAddress("00:40:9D"));
      var ip = new AddpIPAddress("192.168.1.20");
      Assert.Equal("192.168.1.20", ip.ToString());
      Assert.Equal(IPAddress.Parse("192.168.1.20"), (IPAddress)ip);
      Assert.Throws<FormatException>(() => new AddpIPAddress("192.168.1.256"));
    }

    [Fact]
    public void IPv4HelperNetworkPrefixAndClass()
    {
      Assert.Equal(IPAddress.Parse("10.1.0.0"), IPv4Helper.GetNetwork(IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.0.0")));
      Assert.Equal(20, IPv4Helper.GetSubnetPrefix(IPAddress.Parse("255.255.240.0")));
      Assert.Throws<ArgumentException>(() => IPv4Helper.GetSubnetPrefix(IPAddress.Parse("255.0.255.0")));
      Assert.Equal(IPv4AddressClass.A, IPv4Helper.GetClass(IPAddress.Parse("10.0.0.1")));
      Assert.Equal(IPv4AddressClass.B, IPv4Helper.GetClass(IPAddress.Parse("172.16.0.1")));
      Assert.Equal(IPv4AddressClass.C, IPv4Helper.GetClass(IPAddress.Parse("192.168.0.1")));
      Assert.Equal(IPAddress.Parse("255.255.0.0"), IPv4Helper.GetClassMask(IPv4AddressClass.B));
      Assert.True(IPv4Helper.IsMulticast(IPAddress.Parse("224.0.0.1")));
    }

    [Fact]
    public void XmlHelperFallsBackToDefaults()
    {
      var doc = new XmlDocument();
      doc.LoadXml("<a><n>12</n><b>1</b><ip>10.0.0.7</ip><bad>x</bad></a>");
      XmlNode root = doc.DocumentElement;
      // GetValue returns the parsed text, or the given default when the text does not parse or the
      // node is missing; in the missing case it is called on a null node.
      Assert.Equal(12, root.SelectSingleNode("n").GetValue(5));
      Assert.Equal(5, root.SelectSingleNode("bad").GetValue(5));
      Assert.Equal(5, root.SelectSingleNode("missing").GetValue(5));
      Assert.True(root.SelectSingleNode("b").GetValue(false));
      Assert.Equal(IPAddress.Parse("10.0.0.7"), root.SelectSingleNode("ip").GetValue(IPAddress.Any));
      Assert.Equal(IPAddress.Any, root.SelectSingleNode("bad").GetValue(IPAddress.Any));
      Assert.Equal("d", root.GetAttribute("none", "d"));
    }

    [Fact]
    public void BigEndianRoundTrip()
    {
      // Each value is written most significant byte first: -2 as FF FE, -5 as FF FF FF FB, 1.5f as
      // IEEE 754 3F C0 00 00, and -2.25 as C0 02 followed by six zero bytes.
      var stream = new MemoryStream();
      var writer = new BigEndianWriter(stream);
      writer.Write((short)-2);
      writer.Write((ushort)0x1234);
      writer.Write(-5);
      writer.Write(0xDEADBEEFu);
      writer.Write(-7L);
      writer.Write(0x0102030405060708UL);
      writer.Write(1.5f);
      writer.Write(-2.25);
      writer.Write(12.345m);
      writer.Write(true);
      writer.Flush();
      byte[] bytes = stream.ToArray();
      // Only the first 40 bytes are compared, 2+2+4+4+8+8+4+8, which ends with the double; the
      // decimal and the bool are checked only by reading them back.
      Assert.Equal(new byte[] { 0xFF, 0xFE, 0x12, 0x34, 0xFF, 0xFF, 0xFF, 0xFB, 0xDE, 0xAD, 0xBE, 0xEF,
        0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xF9, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08,
        0x3F, 0xC0, 0x00, 0x00, 0xC0, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, bytes.Take(40));

      var reader = new BigEndianReader(new MemoryStream(bytes));
      Assert.Equal((short)-2, reader.ReadInt16());
      Assert.Equal((ushort)0x1234, reader.ReadUInt16());
      Assert.Equal(-5, reader.ReadInt32());
      Assert.Equal(0xDEADBEEFu, reader.ReadUInt32());
      Assert.Equal(-7L, reader.ReadInt64());
      Assert.Equal(0x0102030405060708UL, reader.ReadUInt64());
      Assert.Equal(1.5f, reader.ReadSingle());
      Assert.Equal(-2.25, reader.ReadDouble());
      Assert.Equal(12.345m, reader.ReadDecimal());
      Assert.True(reader.ReadBoolean());
    }

    /// <summary>
    /// Lays out the seven ASCII bytes heatnet, two zero bytes, the declared length as two bytes
    /// with the high byte first, then the text. This lets the declared length differ from the real
    /// text length.
    /// </summary>
    static byte[] Stdio(ushort length, string text)
    {
      var stream = new MemoryStream();
      stream.Write(Encoding.ASCII.GetBytes("heatnet"), 0, 7);
      stream.Write(new byte[] { 0, 0, (byte)(length >> 8), (byte)length }, 0, 4);
      byte[] data = Encoding.ASCII.GetBytes(text);
      stream.Write(data, 0, data.Length);
      return stream.ToArray();
    }

    [Fact]
    public void StatusPortParsesReadStdioResponse()
    {
      StatusPort.ReadStdioResponse response;
      Assert.True(StatusPort.ReadStdioResponse.TryParse(new MemoryStream(Stdio(5, "boot!")), out response));
      Assert.Equal("boot!", response.Data);
      Assert.Equal((ushort)StatusPort.MessageID.ReadStdio, response.Header.MessageID);
      // A declared length of 9 with only five bytes of text is refused. So is a declared length of
      // 300, even with 300 bytes present.
      Assert.False(StatusPort.ReadStdioResponse.TryParse(new MemoryStream(Stdio(9, "short")), out response));
      Assert.False(StatusPort.ReadStdioResponse.TryParse(new MemoryStream(Stdio(300, new string('x', 300))), out response));
      Assert.Equal(9, new StatusPort.ReadStdioRequest().GetBytes().Length);
    }
  }
}
