using System;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CalvaRa.Helper;
using CalvaRa.Helper.FTP;

namespace CalvaRa.Manager.Programm
{
	/// <summary>
	/// Окно проверки обновлений: номер последней версии читается из файла на FTP-сервере обновлений
	/// (параметры сервера в appSettings файла конфигурации программы) и сравнивается с версией программы.
	/// </summary>
	public class UpdateFrom : Form
	{
		private Label currentLabel;
		private Label serverLabel;
		private Label resultLabel;
		private Button checkButton;
		private Button closeButton;

		/// <summary>
		/// Версия программы.
		/// </summary>
		private readonly Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

		public UpdateFrom()
		{
			InitializeComponent();

			currentLabel.Text = string.Format(@"Установленная версия: {0}", currentVersion);
		}

		private void InitializeComponent()
		{
			currentLabel = new Label();
			serverLabel = new Label();
			resultLabel = new Label();
			checkButton = new Button();
			closeButton = new Button();
			SuspendLayout();
			// currentLabel
			currentLabel.AutoSize = true;
			currentLabel.Location = new Point(12, 12);
			// serverLabel
			serverLabel.AutoSize = true;
			serverLabel.Location = new Point(12, 34);
			// resultLabel
			resultLabel.AutoSize = true;
			resultLabel.Font = new Font(Font, FontStyle.Bold);
			resultLabel.Location = new Point(12, 60);
			// checkButton
			checkButton.Location = new Point(196, 90);
			checkButton.Size = new Size(75, 23);
			checkButton.TabIndex = 0;
			checkButton.Text = "Проверить";
			checkButton.Click += checkButton_Click;
			// closeButton
			closeButton.DialogResult = DialogResult.Cancel;
			closeButton.Location = new Point(277, 90);
			closeButton.Size = new Size(75, 23);
			closeButton.TabIndex = 1;
			closeButton.Text = "Закрыть";
			// UpdateFrom
			CancelButton = closeButton;
			ClientSize = new Size(364, 125);
			Controls.AddRange(new Control[] { currentLabel, serverLabel, resultLabel, checkButton, closeButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Проверка обновлений";
			Shown += checkButton_Click;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Читает номер последней версии из текстового файла на FTP-сервере обновлений.
		/// </summary>
		/// <param name="server">Адрес сервера</param>
		/// <param name="port">Порт</param>
		/// <param name="login">Имя пользователя</param>
		/// <param name="password">Пароль</param>
		/// <param name="fileName">Файл с номером версии</param>
		/// <returns></returns>
		public static Version ReadServerVersion(string server, int port, string login, string password, string fileName)
		{
			using (FTPClientWrapper client = new FTPClientWrapper(server, port, login, password))
			{
				client.Open();

				string text = client.ReadFile(fileName).Trim('\uFEFF', ' ', '\t', '\r', '\n');
				Version version;

				if (!Version.TryParse(text, out version))
				{
					throw new CalvaRaException(string.Format(@"Неверный номер версии в файле на сервере обновлений: {0}", text));
				}

				return version;
			}
		}

		private void checkButton_Click(object sender, EventArgs e)
		{
			serverLabel.Text = @"Версия на сервере обновлений: -";
			resultLabel.Text = String.Empty;
			Cursor = Cursors.WaitCursor;

			try
			{
				Version version = ReadServerVersion(ConfigurationManager.AppSettings["UpdateServer"],
				                                    int.Parse(ConfigurationManager.AppSettings["UpdatePort"]),
				                                    ConfigurationManager.AppSettings["UpdateLogin"],
				                                    ConfigurationManager.AppSettings["UpdatePassword"],
				                                    ConfigurationManager.AppSettings["UpdateVersionFile"]);

				serverLabel.Text = string.Format(@"Версия на сервере обновлений: {0}", version);
				resultLabel.Text = version > currentVersion
				                   	? string.Format(@"Доступна новая версия программы: {0}.", version)
				                   	: @"Установлена последняя версия программы.";
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время проверки обновлений произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}
	}
}
