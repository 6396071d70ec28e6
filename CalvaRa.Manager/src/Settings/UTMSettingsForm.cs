/*
 * Dialog that edits the address, port and timeout in seconds used to connect to the UTM. OK parses
 * the port and timeout as integers and then builds new UTMSettings.
 */
using System;
using System.Windows.Forms;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно настроек подключения к УТМ.
	/// </summary>
	public class UTMSettingsForm : Form
	{
		private TextBox addressTextBox;
		private TextBox portTextBox;
		private TextBox timeoutTextBox;

		public UTMSettingsForm(UTMSettings settings)
		{
			InitializeComponent();

			addressTextBox.Text = settings.IP;
			portTextBox.Text = settings.Port.ToString();
			timeoutTextBox.Text = settings.Timeout.ToString();
		}

		/// <summary>
		/// Измененные настройки.
		/// </summary>
		public UTMSettings Settings { get; private set; }

		private void InitializeComponent()
		{
			addressTextBox = DialogLayout.AddField(this, 0, @"Адрес УТМ:", 140, 190);
			portTextBox = DialogLayout.AddField(this, 1, @"Порт:", 140, 80);
			timeoutTextBox = DialogLayout.AddField(this, 2, @"Время ожидания, с:", 140, 80);
			DialogLayout.AddButtons(this, @"Подключение к УТМ", 342, 96).Click += okButton_Click;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			int port;
			int timeout;

			// The || stops at the first failure, so only that field's warning appears and the
			// dialog stays open.
			if (!DialogLayout.TryGetNumber(portTextBox, @"Порт должен состоять только из цифр!", out port)
				|| !DialogLayout.TryGetNumber(timeoutTextBox, @"Время ожидания должно состоять только из цифр!", out timeout))
			{
				return;
			}

			// The address is stored exactly as typed.
			Settings = new UTMSettings { IP = addressTextBox.Text, Port = port, Timeout = timeout };
			DialogResult = DialogResult.OK;
		}
	}
}
