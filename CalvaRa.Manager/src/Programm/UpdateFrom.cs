/*
 * Shows the installed version and compares it with a version number read from a text file on the
 * FTP update server. The server, port, login, password and file name come from appSettings keys.
 * Any error is shown in a message box, and the server version stays shown as a dash.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CalvaRa.Helper;
using CalvaRa.Helper.FTP;
using CalvaRa.Manager.Settings;

namespace CalvaRa.Manager.Programm
{
	/// <summary>
	/// Окно проверки обновлений: номер последней версии читается из файла на FTP-сервере обновлений
	/// (параметры сервера в appSettings файла конфигурации программы) и сравнивается с версией программы.
	/// </summary>
	public class UpdateFrom : Form
	{
		private Label serverLabel;
		private Label resultLabel;

		/// <summary>
		/// Версия программы.
		/// </summary>
		private readonly Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;

		public UpdateFrom()
		{
			InitializeComponent();
		}

		/// <summary>
		/// AcceptButton is cleared after the buttons are added, and Shown is wired to the same
		/// handler as the button, so a check also runs as soon as the form opens.
		/// </summary>
		private void InitializeComponent()
		{
			DialogLayout.AddLabel(this, 12, string.Format(@"Установленная версия: {0}", currentVersion));
			serverLabel = DialogLayout.AddLabel(this, 34, null);
			resultLabel = DialogLayout.AddLabel(this, 60, null);
			resultLabel.Font = new Font(Font, FontStyle.Bold);
			DialogLayout.AddButtons(this, @"Проверка обновлений", 364, 90, @"Проверить", @"Закрыть").Click += checkButton_Click;
			AcceptButton = null;
			Shown += checkButton_Click;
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
			// Resets both labels first, so a failed check does not leave the previous result on
			// screen.
			serverLabel.Text = @"Версия на сервере обновлений: -";
			resultLabel.Text = String.Empty;
			Cursor = Cursors.WaitCursor;

			try
			{
				// int.Parse throws for a missing or non-numeric UpdatePort. That exception goes to
				// the general catch and is shown with the generic error prefix.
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
