using System;
using System.Windows.Forms;
using CalvaRa.Helper;
using CalvaRa.Helper.Files;

namespace CalvaRa.Manager
{
	internal static class Program
	{
		/// <summary>
		/// Точка входа: создает папки базы данных и настроек и запускает главное окно.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			try
			{
				DirectoriesAndFilesChecker.CheckAndCreateDirectories();
			}
			catch (CalvaRaException e)
			{
				MessageBox.Show(e.Message, @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainWindow());
		}
	}
}
