/*
 * Dialog that asks for a new password twice, with the input masked. OK accepts the password only
 * when it is non-empty and both entries match, then exposes it through Password.
 */
using System;
using System.Windows.Forms;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно смены пароля пользователя.
	/// </summary>
	public class UserPasswordForm : Form
	{
		private TextBox passwordTextBox;
		private TextBox repeatTextBox;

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
			passwordTextBox = DialogLayout.AddField(this, 0, @"Новый пароль:", 130, 160);
			passwordTextBox.PasswordChar = '*';
			repeatTextBox = DialogLayout.AddField(this, 1, @"Повторите пароль:", 130, 160);
			repeatTextBox.PasswordChar = '*';
			DialogLayout.AddButtons(this, @"Пароль пользователя", 302, 70).Click += okButton_Click;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// An empty first entry is rejected before the comparison.
			if (String.IsNullOrEmpty(passwordTextBox.Text))
			{
				DialogLayout.Warn(@"Пароль не может быть пустым!");
				return;
			}

			if (passwordTextBox.Text != repeatTextBox.Text)
			{
				DialogLayout.Warn(@"Введенные пароли не совпадают!");
				return;
			}

			// Password is set only here, so it stays null unless the dialog closes with OK.
			Password = passwordTextBox.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
