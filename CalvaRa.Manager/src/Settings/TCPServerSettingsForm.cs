/*
 * Dialog that edits the cash server's IP address and port. OK checks the address with
 * IPAddressHelper and requires an all-digit port before it builds new TCPServerSettings.
 */
using System;
using System.Windows.Forms;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно настроек кассового сервера.
	/// </summary>
	public class TCPServerSettingsForm : Form
	{
		private TextBox ipTextBox;
		private TextBox portTextBox;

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
			ipTextBox = DialogLayout.AddField(this, 0, @"IP адрес:", 90, 200);
			portTextBox = DialogLayout.AddField(this, 1, @"Порт:", 90, 80);
			DialogLayout.AddButtons(this, @"Кассовый сервер", 302, 70).Click += okButton_Click;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			int port;

			// The address is checked first, so a bad address and a bad port together produce one
			// warning.
			if (!IPAddressHelper.IsValidIP(ipTextBox.Text))
			{
				DialogLayout.Warn(@"Неверный IP адрес!");
				return;
			}

			// TryGetNumber accepts all-digit text that fits in an int and warns about anything
			// else.
			if (!DialogLayout.TryGetNumber(portTextBox, @"Порт должен состоять только из цифр!", out port))
			{
				return;
			}

			Settings = new TCPServerSettings { IP = ipTextBox.Text, Port = port };
			DialogResult = DialogResult.OK;
		}
	}
}
