using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно смены пароля пользователя.
	/// </summary>
	public class UserPasswordForm : Form
	{
		private Label passwordLabel;
		private TextBox passwordTextBox;
		private Label repeatLabel;
		private TextBox repeatTextBox;
		private Button okButton;
		private Button cancelButton;

		public UserPasswordForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Новый пароль.
		/// </summary>
		public string Password { get; private set; }

		private void InitializeComponent()
		{
			passwordLabel = new Label();
			passwordTextBox = new TextBox();
			repeatLabel = new Label();
			repeatTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// passwordLabel
			passwordLabel.AutoSize = true;
			passwordLabel.Location = new Point(12, 15);
			passwordLabel.Text = "Новый пароль:";
			// passwordTextBox
			passwordTextBox.Location = new Point(130, 12);
			passwordTextBox.PasswordChar = '*';
			passwordTextBox.Size = new Size(160, 20);
			passwordTextBox.TabIndex = 0;
			// repeatLabel
			repeatLabel.AutoSize = true;
			repeatLabel.Location = new Point(12, 41);
			repeatLabel.Text = "Повторите пароль:";
			// repeatTextBox
			repeatTextBox.Location = new Point(130, 38);
			repeatTextBox.PasswordChar = '*';
			repeatTextBox.Size = new Size(160, 20);
			repeatTextBox.TabIndex = 1;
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
			// UserPasswordForm
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(302, 105);
			Controls.AddRange(new Control[] { passwordLabel, passwordTextBox, repeatLabel, repeatTextBox, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Пароль пользователя";
			ResumeLayout(false);
			PerformLayout();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty(passwordTextBox.Text))
			{
				MessageBox.Show(@"Пароль не может быть пустым!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (passwordTextBox.Text != repeatTextBox.Text)
			{
				MessageBox.Show(@"Введенные пароли не совпадают!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			Password = passwordTextBox.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
