using System;
using System.Windows.Forms;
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
			DirectoriesAndFilesChecker.CheckAndCreateDirectories();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainWindow());
		}
	}
}
