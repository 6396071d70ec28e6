using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно настроек подключения к УТМ.
	/// </summary>
	public class UTMSettingsForm : Form
	{
		private Label addressLabel;
		private TextBox addressTextBox;
		private Label portLabel;
		private TextBox portTextBox;
		private Label timeoutLabel;
		private TextBox timeoutTextBox;
		private Button okButton;
		private Button cancelButton;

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
			addressLabel = new Label();
			addressTextBox = new TextBox();
			portLabel = new Label();
			portTextBox = new TextBox();
			timeoutLabel = new Label();
			timeoutTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// addressLabel
			addressLabel.AutoSize = true;
			addressLabel.Location = new Point(12, 15);
			addressLabel.Text = "Адрес УТМ:";
			// addressTextBox
			addressTextBox.Location = new Point(140, 12);
			addressTextBox.Size = new Size(190, 20);
			addressTextBox.TabIndex = 0;
			// portLabel
			portLabel.AutoSize = true;
			portLabel.Location = new Point(12, 41);
			portLabel.Text = "Порт:";
			// portTextBox
			portTextBox.Location = new Point(140, 38);
			portTextBox.Size = new Size(80, 20);
			portTextBox.TabIndex = 1;
			// timeoutLabel
			timeoutLabel.AutoSize = true;
			timeoutLabel.Location = new Point(12, 67);
			timeoutLabel.Text = "Время ожидания, с:";
			// timeoutTextBox
			timeoutTextBox.Location = new Point(140, 64);
			timeoutTextBox.Size = new Size(80, 20);
			timeoutTextBox.TabIndex = 2;
			// okButton
			okButton.Location = new Point(174, 96);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "ОК";
			okButton.Click += okButton_Click;
			// cancelButton
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(255, 96);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "Отмена";
			// UTMSettingsForm
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(342, 131);
			Controls.AddRange(new Control[] { addressLabel, addressTextBox, portLabel, portTextBox, timeoutLabel, timeoutTextBox, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Подключение к УТМ";
			ResumeLayout(false);
			PerformLayout();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			int port;
			int timeout;

			if (!InputChecker.IsOnlyDigits(portTextBox.Text) || !int.TryParse(portTextBox.Text, out port))
			{
				MessageBox.Show(@"Порт должен состоять только из цифр!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (!InputChecker.IsOnlyDigits(timeoutTextBox.Text) || !int.TryParse(timeoutTextBox.Text, out timeout))
			{
				MessageBox.Show(@"Время ожидания должно состоять только из цифр!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			Settings = new UTMSettings
			           	{
			           		IP = addressTextBox.Text,
			           		Port = port,
			           		Timeout = timeout
			           	};
			DialogResult = DialogResult.OK;
		}
	}
}
