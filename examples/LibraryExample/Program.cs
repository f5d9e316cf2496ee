// Example of the device library (LORRIRIA.HeatNetOnline) as another program calls it: pick a
// device in DeviceSearchDialog, show its MAC in a MACAddressEditor beside an IntegerUpDown and,
// given an image file, wrap it with FirmwareFile.Create into a firmware file for that device's
// model.
//
//   mono LibraryExample.exe [image.bin]
using System;
using System.IO;
using System.Windows.Forms;
using LORRIRIA.Digi.Addp;

namespace LORRIRIA.HeatNetOnline.Example
{
  internal static class Program
  {
    [STAThread]
    private static int Main(string[] args)
    {
      AddpDeviceInfo device;
      using (DeviceSearchDialog search = new DeviceSearchDialog())
      {
        if (search.ShowDialog() != DialogResult.OK || !search.SelectedDevice.HasValue)
        {
          Console.WriteLine("Cancelled: no device chosen.");
          return 1;
        }
        device = search.SelectedDevice.Value;
      }
      Console.WriteLine("Device: {0}, MAC {1}, IP {2}", device.Name, device.MACAddress, device.IPAddress);

      MACAddressEditor mac = new MACAddressEditor { Left = 12, Top = 12, Width = 200 };
      mac.Value = new MACAddress(device.MACAddress.GetBytes());
      IntegerUpDown retries = new IntegerUpDown { Left = 12, Top = 48, Width = 80, Minimum = 1, Maximum = 10, Increment = 1, Value = 3 };
      using (Form form = new Form { Text = "Device", Width = 260, Height = 120 })
      {
        form.Controls.Add(mac);
        form.Controls.Add(retries);
        Application.Run(form);
      }
      Console.WriteLine("MAC {0}, retries {1}", mac.Value, retries.Value);

      if (args.Length > 0)
      {
        string image = Path.GetFullPath(args[0]);
        string name = Path.GetFileNameWithoutExtension(image) + "-" + device.MACAddress.ToString().Replace(":", "");
        FirmwareFile.Create(device.VendorGuid, image, name, "Example firmware for " + device.Name);
        Console.WriteLine("Firmware file: {0}", Path.Combine(Path.GetDirectoryName(image), name + "." + FirmwareFile.FileExtension(device.VendorGuid)));
      }
      return 0;
    }
  }
}
