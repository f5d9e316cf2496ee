/*
 * Shows two settings pages, network and server, in tabs under an IP address header, and gives both
 * pages the same device. Setting Device connects both pages to the device's XML port only when the
 * network identity changes, and disconnects them when the device is cleared. A tab switch is held
 * back while the current page has unsaved changes that the user has not saved or chosen to drop.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;

namespace LORRIRIA.HeatNetOnline.Browser
{
  internal partial class DeviceEditor_Settings : DeviceEditor_View
  {
    private Device m_device;

    public DeviceEditor_Settings()
    {
      InitializeComponent();
      UpdateInterface();
    }

    private void Connect()
    {
      using (new AutoWaitCursor(this))
      {
        m_networkSettings.Connect(DeviceWebServer.DefaultXmlPort);
        m_serverSettings.Connect(DeviceWebServer.DefaultXmlPort);
        UpdateInterface();
      }
    }

    private void Disconnect()
    {
      m_networkSettings.Disconnect();
      m_serverSettings.Disconnect();
      UpdateInterface();
    }

    private void SetDevice(Device value)
    {
      if (m_device == value)
      {
        return;
      }

      // This must be worked out before m_device is overwritten, because it compares the previous
      // device with the new one.
      Boolean networkChanged = DeviceHelper.NetworkChanged(m_device, value);
      m_device = value;
      m_networkSettings.Device = value;
      m_serverSettings.Device = value;

      // If the device is not null and its network did not change, the connections and the label
      // stay as they are; the pages only get the new device.
      if (m_device == null)
      {
        m_ipAddressValueLabel.Text = IPv4Helper.ToString(IPAddress.Any, "DD");
        Disconnect();
      }
      else if (networkChanged)
      {
        m_ipAddressValueLabel.Text = IPv4Helper.ToString(m_device.IPAddress, "DD");
        Connect();
      }

      UpdateInterface();
    }

    private void UpdateInterface()
    {
    }

    #region Event Handlers

    private void OnTabControl_SelectedPageChanging(Object sender, TabPageChangingEventArgs e)
    {
      DeviceEditor_Settings_Page page = ActivePage;

      if (page.SettingsChanged)
      {
        DialogResult response = XtraMessageBox.Show(this, Strings.SaveChanges,
                                                         System.Windows.Forms.Application.ProductName,
                                                         MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                                                         MessageBoxDefaultButton.Button3);
        if (response == DialogResult.Yes)
        {
          // If saving fails, the switch is cancelled and the user stays on the page with the
          // edits. Answering No lets the switch go ahead without saving.
          e.Cancel = !page.Save();
        }
        else if (response == DialogResult.Cancel)
        {
          e.Cancel = true;
        }
      }
    }


    #endregion
    #region Public Interface

    public override Device Device
    {
      get
      {
        return m_device;
      }

      set
      {
        SetDevice(value);
      }
    }

    #endregion
    #region Private Properties

    private DeviceEditor_Settings_Page ActivePage
    {
      get
      {
        // The settings page is the first control on the selected tab; the as cast yields null if
        // that control is not a settings page.
        return m_tabControl.SelectedTabPage.Controls[0] as DeviceEditor_Settings_Page;
      }
    }

    #endregion
  }
}
