using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Manager.Programm
{
	/// <summary>
	/// Окно входа пользователя в программу.
	/// </summary>
	public class LoginForm : Form
	{
		private Label userLabel;
		private TextBox userTextBox;
		private Label passwordLabel;
		private TextBox passwordTextBox;
		private Button okButton;
		private Button cancelButton;

		/// <summary>
		/// Пользователь, выполняющий вход.
		/// </summary>
		private readonly User user;

		public LoginForm(User user)
		{
			this.user = user;

			InitializeComponent();

			userTextBox.Text = user.Name;
		}

		private void InitializeComponent()
		{
			userLabel = new Label();
			userTextBox = new TextBox();
			passwordLabel = new Label();
			passwordTextBox = new TextBox();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// userLabel
			userLabel.AutoSize = true;
			userLabel.Location = new Point(12, 15);
			userLabel.Text = "Пользователь:";
			// userTextBox
			userTextBox.Location = new Point(110, 12);
			userTextBox.ReadOnly = true;
			userTextBox.Size = new Size(180, 20);
			userTextBox.TabStop = false;
			// passwordLabel
			passwordLabel.AutoSize = true;
			passwordLabel.Location = new Point(12, 41);
			passwordLabel.Text = "Пароль:";
			// passwordTextBox
			passwordTextBox.Location = new Point(110, 38);
			passwordTextBox.PasswordChar = '*';
			passwordTextBox.Size = new Size(180, 20);
			passwordTextBox.TabIndex = 0;
			// okButton
			okButton.Location = new Point(134, 70);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 1;
			okButton.Text = "Войти";
			okButton.Click += okButton_Click;
			// cancelButton
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(215, 70);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 2;
			cancelButton.Text = "Отмена";
			// LoginForm
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(302, 105);
			Controls.AddRange(new Control[] { userLabel, userTextBox, passwordLabel, passwordTextBox, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Вход в программу";
			ResumeLayout(false);
			PerformLayout();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty(passwordTextBox.Text))
			{
				MessageBox.Show(@"Введите пароль!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			if (passwordTextBox.Text != user.Password)
			{
				MessageBox.Show(@"Неверный пароль!", @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				passwordTextBox.SelectAll();
				passwordTextBox.Focus();
				return;
			}

			DialogResult = DialogResult.OK;
		}
	}
}
