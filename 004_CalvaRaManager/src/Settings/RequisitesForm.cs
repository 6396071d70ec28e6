using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно реквизитов организации в ФСРАР.
	/// </summary>
	public class RequisitesForm : Form
	{
		private Label fsrarLabel;
		private TextBox fsrarTextBox;
		private Button okButton;
		private Button cancelButton;

		public RequisitesForm(Requisites settings)
		{
			InitializeComponent();

			fsrarTextBox.Text = settings.FSRAR_ID;
		}

		/// <summary>
		/// Измененные реквизиты.
		/// </summary>
		public Requisites Settings { get; private set; }

		private void InitializeComponent()
		{
			fsrarLabel = new Label();
			fsrarTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// fsrarLabel
			fsrarLabel.AutoSize = true;
			fsrarLabel.Location = new Point(12, 15);
			fsrarLabel.Text = "ФСРАР ID:";
			// fsrarTextBox
			fsrarTextBox.Location = new Point(90, 12);
			fsrarTextBox.Size = new Size(200, 20);
			fsrarTextBox.TabIndex = 0;
			// okButton
			okButton.Location = new Point(134, 44);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 1;
			okButton.Text = "ОК";
			okButton.Click += okButton_Click;
			// cancelButton
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(215, 44);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 2;
			cancelButton.Text = "Отмена";
			// RequisitesForm
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(302, 79);
			Controls.AddRange(new Control[] { fsrarLabel, fsrarTextBox, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Реквизиты в ФСРАР";
			ResumeLayout(false);
			PerformLayout();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty(fsrarTextBox.Text) || !InputChecker.IsOnlyDigits(fsrarTextBox.Text))
			{
				MessageBox.Show(@"ФСРАР ID должен быть указан и состоять только из цифр!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			Settings = new Requisites
			           	{
			           		FSRAR_ID = fsrarTextBox.Text
			           	};
			DialogResult = DialogResult.OK;
		}
	}
}
