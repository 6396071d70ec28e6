namespace CalvaRa.Helper.FTP
{
	/// <summary>
	/// Ошибка работы с FTP-сервером; текст сообщения определяется кодом ошибки
	/// </summary>
	public class FTPException : CalvaRaException
	{
		/// <summary>
		/// Создаёт исключение с сообщением, соответствующим коду ошибки
		/// </summary>
		/// <param name="code">Код ошибки (1 - 10)</param>
		public FTPException(int code) : base(GetMessage(code)) { }

		/// <summary>
		/// Возвращает текст сообщения для кода ошибки
		/// </summary>
		/// <param name="code">Код ошибки</param>
		/// <returns></returns>
		private static string GetMessage(int code)
		{
			switch (code)
			{
				case 1:
					return "Соединение с FTP-сервером не открыто";
				case 2:
					return "Каталог или файл не найден на FTP-сервере";
				case 3:
					return "Не удалось перейти в каталог на FTP-сервере";
				case 4:
					return "Ошибка чтения данных с FTP-сервера";
				case 5:
					return "Не удалось подключиться к FTP-серверу";
				case 6:
					return "Неверное имя пользователя или пароль";
				case 7:
					return "Ошибка соединения с FTP-сервером";
				case 8:
					return "Файл не найден на FTP-сервере";
				case 9:
					return "Ошибка загрузки файла с FTP-сервера";
				case 10:
					return "Ошибка отправки файла на FTP-сервер";
				default:
					return "Неизвестная ошибка работы с FTP-сервером (код " + code + ")";
			}
		}
	}
}
