/*
 * Shows one of three full-size child views for a device and swaps them as the device changes.
 * Setting Device and calling UpdateEditor run the same selection: no device gives the no-device
 * view, a device in the same IPv4 network as its interface gives the settings view, and any other
 * device gives the not-reachable view. The old view is replaced and disposed only when the chosen
 * view type differs. The current view always receives the device.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net;

namespace LORRIRIA.HeatNetOnline.Browser
{
	public sealed class DeviceEditor : DevExpress.XtraEditors.XtraUserControl
	{
		private Device m_device;
		DeviceEditor_View m_view;
		private System.ComponentModel.IContainer components;
		//-------
		public DeviceEditor() : base()
		{
			InitializeComponent();
			m_view = new DeviceEditor_NoDevice();
			m_view.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Controls.Add(m_view);
		}
		//-----
		private void SetDevice(Device value)
		{
			DeviceEditor_View new_view = null;
			
			m_device = value;
			if(m_device == null)
			{
				if(!(m_view is DeviceEditor_NoDevice))
				{
					new_view = new DeviceEditor_NoDevice();
				}
			}
			else
			{
				bool on_same_net = false;
				IPAddress if_subnet_mask;
				// If the interface mask cannot be read or differs from the device's mask, the
				// device counts as not reachable.
				if(NetworkHelper.TryGetIPv4InterfaceSubnetMask(m_device.InterfaceAddress, out if_subnet_mask) &&
					if_subnet_mask.Equals(m_device.SubnetMask))
				{
					IPAddress dev_net = IPv4Helper.GetNetwork(m_device.IPAddress, m_device.SubnetMask);
					IPAddress if_net = IPv4Helper.GetNetwork(m_device.InterfaceAddress, if_subnet_mask);
					if(if_net.Equals(dev_net))
						on_same_net = true;
				}

				if(on_same_net)
				{
					if(!(m_view is DeviceEditor_Settings))
						new_view = new DeviceEditor_Settings();
				}
				else
				{
					if(!(m_view is DeviceEditor_NotReachable))
						new_view = new DeviceEditor_NotReachable();
				}
			}

			if(new_view != null)
			{
				new_view.Dock = System.Windows.Forms.DockStyle.Fill;
				// The old view is removed from Controls and disposed.
				this.Controls.Clear();
				this.Controls.Add(new_view);
				m_view.Dispose();
				m_view = new_view;
			}

			m_view.Device = m_device;
		}
		//-----
		public Device Device
		{
			get { return m_device; }
			set { SetDevice(value); }
		}
		//-----
		public void UpdateEditor()
		{
			// Re-runs the selection with the same device, so a changed network state can switch
			// views.
			SetDevice(m_device);
		}
		//-----
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		//-----
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DeviceEditor";
			this.Size = new System.Drawing.Size(437, 318);
			this.ResumeLayout(false);
		}
	}
}
