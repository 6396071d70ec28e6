using System;
using System.IO;

namespace CalvaRa.Helper.Files
{
	public static class DirectoriesAndFilesChecker
	{
		private static string[] Directories = { "db", "settings" };

		/// <summary>
		/// Проверяет наличие директорий для базы данных и файлов настроек.
		/// В случае отсутствия (например: при переносе программы на другой ПК) создает их
		/// </summary>
		public static void CheckAndCreateDirectories()
		{
			string programPath = System.Environment.CurrentDirectory;

			foreach (var directory in Directories)
			{
				if (!Directory.Exists(Path.Combine(programPath, directory)))
				{
					try { Directory.CreateDirectory(Path.Combine(programPath, directory)); }
					catch (Exception ex) { throw new CalvaRaException(string.Format("Не удалось создать папку {0}: {1}", directory, ex.Message)); }
				}
			}
		}
	}
}
