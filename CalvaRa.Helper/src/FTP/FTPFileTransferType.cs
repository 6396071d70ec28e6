namespace CalvaRa.Helper.FTP
{
	/// <summary>
	/// Тип передачи файла по FTP
	/// </summary>
	public enum FTPFileTransferType
	{
		/// <summary>
		/// Текстовый режим (TYPE A)
		/// </summary>
		ASCII,

		/// <summary>
		/// Двоичный режим (TYPE I), файл передаётся без изменений
		/// </summary>
		Binary
	}
}
