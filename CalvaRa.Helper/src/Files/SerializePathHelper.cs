using System;
using System.IO;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Helper.Files
{
	public static class SerializePathHelper
	{
		/// <summary>
		/// Resolved once from the working directory at type initialization, so later directory
		/// changes are ignored.
		/// </summary>
		private static readonly string SettingsPath = Path.Combine(System.Environment.CurrentDirectory, "settings");
		
		/// <summary>
		/// Возвращает полный путь до файла, где хранятся настройки для указанного типа класса
		/// </summary>
		/// <param name="type">Тип настроек</param>
		/// <returns></returns>
		public static string GetPath(Type type)
		{
			// Настройки УТМ
			if (type.Equals(typeof(UTMSettings)))
				return Path.Combine(SettingsPath, "UTMSettings.dat");
			// Список пользователей
			if (type.Equals(typeof(User)))
				return Path.Combine(SettingsPath, "Users.dat");
			// Реквизиты пользователя
			if (type.Equals(typeof(Requisites)))
				return Path.Combine(SettingsPath, "Requisites.dat");
			// Настройки сервера сигнальных команд
			if (type.Equals(typeof(TCPServerSettings)))
				return Path.Combine(SettingsPath, "TCPServerSettings.dat");
			if (type.Equals(typeof(RemainsSettings)))
				return Path.Combine(SettingsPath, "RemainsSettings.dat");
			// Matching is by exact type, so subclasses and unlisted types get an empty string.
			return string.Empty;
		}
	}
}
