using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно настроек кассового сервера.
	/// </summary>
	public class TCPServerSettingsForm : Form
	{
		private Label ipLabel;
		private TextBox ipTextBox;
		private Label portLabel;
		private TextBox portTextBox;
		private Button okButton;
		private Button cancelButton;

		public TCPServerSettingsForm(TCPServerSettings settings)
		{
			InitializeComponent();

			ipTextBox.Text = settings.IP;
			portTextBox.Text = settings.Port.ToString();
		}

		/// <summary>
		/// Измененные настройки.
		/// </summary>
		public TCPServerSettings Settings { get; private set; }

		private void InitializeComponent()
		{
			ipLabel = new Label();
			ipTextBox = new TextBox();
			portLabel = new Label();
			portTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// ipLabel
			ipLabel.AutoSize = true;
			ipLabel.Location = new Point(12, 15);
			ipLabel.Text = "IP адрес:";
			// ipTextBox
			ipTextBox.Location = new Point(90, 12);
			ipTextBox.Size = new Size(200, 20);
			ipTextBox.TabIndex = 0;
			// portLabel
			portLabel.AutoSize = true;
			portLabel.Location = new Point(12, 41);
			portLabel.Text = "Порт:";
			// portTextBox
			portTextBox.Location = new Point(90, 38);
			portTextBox.Size = new Size(80, 20);
			portTextBox.TabIndex = 1;
			// okButton
			okButton.Location = new Point(134, 70);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 2;
			okButton.Text = "ОК";
			okButton.Click += okButton_Click;
			// cancelButton
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(215, 70);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 3;
			cancelButton.Text = "Отмена";
			// TCPServerSettingsForm
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(302, 105);
			Controls.AddRange(new Control[] { ipLabel, ipTextBox, portLabel, portTextBox, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Кассовый сервер";
			ResumeLayout(false);
			PerformLayout();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			int port;

			if (!IPAddressHelper.IsValidIP(ipTextBox.Text))
			{
				MessageBox.Show(@"Неверный IP адрес!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (!InputChecker.IsOnlyDigits(portTextBox.Text) || !int.TryParse(portTextBox.Text, out port))
			{
				MessageBox.Show(@"Порт должен состоять только из цифр!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			Settings = new TCPServerSettings
			           	{
			           		IP = ipTextBox.Text,
			           		Port = port
			           	};
			DialogResult = DialogResult.OK;
		}
	}
}
