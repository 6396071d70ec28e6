namespace CalvaRa.Helper.FTP
{
	/// <summary>
	/// Режим соединения для передачи данных по FTP
	/// </summary>
	public enum FTPMode
	{
		/// <summary>
		/// Активный режим: сервер сам подключается к клиенту (команда PORT)
		/// </summary>
		Active,

		/// <summary>
		/// Пассивный режим: клиент подключается к порту, который назвал сервер (команда PASV)
		/// </summary>
		Passive
	}
}
