/*
 * Asks for the password of the given user, whose name is shown read-only, and closes with
 * DialogResult.OK only when the typed text matches; an empty or wrong entry keeps the form open.
 */
using System;
using System.Windows.Forms;
using CalvaRa.Helper.Settings;
using CalvaRa.Manager.Settings;

namespace CalvaRa.Manager.Programm
{
	/// <summary>
	/// Окно входа пользователя в программу.
	/// </summary>
	public class LoginForm : Form
	{
		private TextBox passwordTextBox;

		/// <summary>
		/// Пользователь, выполняющий вход.
		/// </summary>
		private readonly User user;

		public LoginForm(User user)
		{
			this.user = user;

			InitializeComponent();
		}

		private void InitializeComponent()
		{
			TextBox userTextBox = DialogLayout.AddField(this, 0, @"Пользователь:", 110, 180);
			userTextBox.ReadOnly = true;
			userTextBox.TabStop = false;
			userTextBox.Text = user.Name;
			passwordTextBox = DialogLayout.AddField(this, 1, @"Пароль:", 110, 180);
			passwordTextBox.PasswordChar = '*';
			DialogLayout.AddButtons(this, @"Вход в программу", 302, 70, @"Войти").Click += okButton_Click;
			StartPosition = FormStartPosition.CenterScreen;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (String.IsNullOrEmpty(passwordTextBox.Text))
			{
				DialogLayout.Warn(@"Введите пароль!");
				return;
			}

			// A plain string comparison with the stored password. On a mismatch the text is
			// selected, so the next typing replaces it.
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
