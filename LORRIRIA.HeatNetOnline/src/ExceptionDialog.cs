/*
 * Shows an exception's type name, message, source, target site and stack trace in a read-only text
 * box, with a button that opens a nested dialog for the inner exception. The public constructor
 * stores the exception and then calls UpdateInterface, which builds that text once. The static
 * Show and ShowDialog helpers return at once when given null, so no dialog is ever created for a
 * null exception.
 */
using System;
using System.Windows.Forms;

namespace LORRIRIA.HeatNetOnline
{
	public class ExceptionDialog : Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Exception m_exception = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
			this.m_textBox = new System.Windows.Forms.TextBox();
			this.m_innerButton = new System.Windows.Forms.Button();
			this.m_okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_textBox
			// 
			this.m_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_textBox.BackColor = System.Drawing.SystemColors.Window;
			this.m_textBox.Location = new System.Drawing.Point(12, 12);
			this.m_textBox.Multiline = true;
			this.m_textBox.Name = "m_textBox";
			this.m_textBox.ReadOnly = true;
			this.m_textBox.Size = new System.Drawing.Size(410, 151);
			this.m_textBox.TabIndex = 0;
			// 
			// m_innerButton
			// 
			this.m_innerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_innerButton.Location = new System.Drawing.Point(12, 177);
			this.m_innerButton.Name = "m_innerButton";
			this.m_innerButton.Size = new System.Drawing.Size(129, 23);
			this.m_innerButton.TabIndex = 1;
			this.m_innerButton.Text = "&Inner Exception...";
			this.m_innerButton.UseVisualStyleBackColor = true;
			this.m_innerButton.Click += new System.EventHandler(this.OnInnerButton_Click);
			// 
			// m_okButton
			// 
			this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_okButton.Location = new System.Drawing.Point(347, 177);
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 23);
			this.m_okButton.TabIndex = 2;
			this.m_okButton.Text = "&OK";
			this.m_okButton.UseVisualStyleBackColor = true;
			this.m_okButton.Click += new System.EventHandler(this.OnOkButton_Click);
			// 
			// ExceptionDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(434, 212);
			this.Controls.Add(this.m_okButton);
			this.Controls.Add(this.m_innerButton);
			this.Controls.Add(this.m_textBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ExceptionDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Exception";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region neither static or instance methods

		private TextBox m_textBox;
		private Button m_innerButton;
		private Button m_okButton;

		private ExceptionDialog()
		{
			InitializeComponent();
		}

		public ExceptionDialog(System.Exception exception)
		{
			InitializeComponent();
			m_exception = exception;
			UpdateInterface();
		}

		#endregion

		#region instance methods

		private void UpdateInterface()
		{
			// A null exception can still arrive through the public constructor; the dialog then
			// shows an empty box and no inner button.
			if (m_exception == null)
			{
				m_innerButton.Visible = false;
				m_textBox.Clear();
			}
			else
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();

				// Type line
				builder.AppendLine(m_exception.GetType().FullName);

				// Message line
				if (m_exception.Message != null)
				{
					builder.AppendLine();
					builder.AppendLine(string.Format("Message: {0}", m_exception.Message));
				}

				// Source line
				if (m_exception.Source != null)
				{
					builder.AppendLine();
					builder.AppendLine(string.Format("Source: {0}", m_exception.Source));
				}

				// Target Site line
				if (m_exception.TargetSite != null)
				{
					builder.AppendLine();
					builder.AppendLine(string.Format("Target Site: {0}", m_exception.TargetSite));
				}

				if (m_exception.StackTrace != null)
				{
					builder.AppendLine();
					builder.AppendLine(string.Format("Stack Trace: {0}", m_exception.StackTrace));
				}

				m_textBox.Text = builder.ToString();
				// The button appears only when there is an inner exception, so each dialog walks
				// one more level down the chain.
				m_innerButton.Visible = (m_exception.InnerException != null);
			}
		}
		#endregion

		#region event handlers

		private void OnInnerButton_Click(object sender, System.EventArgs e)
		{
			// The nested dialog is modal and owned by this one, and it is disposed as soon as it
			// closes.
			using (ExceptionDialog dlg = new ExceptionDialog(m_exception.InnerException))
				dlg.ShowDialog(this);
		}

		private void OnOkButton_Click(object sender, System.EventArgs e)
		{
			// DialogResult is set before Close so that a modal caller receives OK.
			DialogResult = DialogResult.OK;
			Close();
		}
		#endregion

		/// [static] Shows a non-modal dialog box with no owner
		public static void Show(System.Exception ex)
		{
			if (ex == null) return;
			ExceptionDialog dlg = new ExceptionDialog(ex);
			// This is not wrapped in using because a modeless form must outlive this call;
			// WinForms disposes it when it is closed.
			dlg.Show();
		}

		/// [static] Shows a non-modal dialog box with an owner
		public static void Show(IWin32Window owner, System.Exception ex)
		{
			if (ex == null) return;
			ExceptionDialog dlg = new ExceptionDialog(ex);
			dlg.Show(owner);
		}

		/// [static] Shows a modal dialog box that has no owner
		public static DialogResult ShowDialog(System.Exception ex)
		{
			// DialogResult.None tells the caller that nothing was shown.
			if (ex == null) return DialogResult.None;
			using (ExceptionDialog dlg = new ExceptionDialog(ex))
				return dlg.ShowDialog();
		}

		/// [static] Shows a modal dialog box that has an owner
		public static DialogResult ShowDialog(IWin32Window owner, System.Exception ex)
		{
			if (ex == null) return DialogResult.None;
			using (ExceptionDialog dlg = new ExceptionDialog(ex))
				return dlg.ShowDialog(owner);
		}
	}
}
