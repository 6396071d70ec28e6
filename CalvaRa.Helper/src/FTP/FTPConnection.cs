using System;
using System.IO;
using System.Net;

namespace CalvaRa.Helper.FTP
{
	/// <summary>
	/// Соединение с FTP-сервером на основе FtpWebRequest.
	/// Хранит адрес, учётные данные, режим и текущий каталог; каждая операция выполняется отдельным запросом.
	/// Пути отсчитываются от каталога, в который сервер помещает пользователя при входе.
	/// </summary>
	public class FTPConnection
	{
		/// <summary>
		/// Время ожидания ответа сервера и передачи данных, мс
		/// </summary>
		private const int TimeoutMilliseconds = 30000;

		private string host;
		private int port;
		private NetworkCredential credentials;
		private FTPMode mode = FTPMode.Active;

		/// <summary>
		/// Текущий каталог относительно каталога входа (без начального и конечного "/")
		/// </summary>
		private string currentDirectory = string.Empty;

		private bool isOpened = false;

		/// <summary>
		/// Открывает соединение в активном режиме и проверяет вход на сервер
		/// </summary>
		/// <param name="host">Имя или IP адрес сервера</param>
		/// <param name="port">Порт</param>
		/// <param name="user">Имя пользователя</param>
		/// <param name="password">Пароль</param>
		public void Open(string host, int port, string user, string password)
		{
			this.Open(host, port, user, password, FTPMode.Active);
		}

		/// <summary>
		/// Открывает соединение в указанном режиме и проверяет вход на сервер.
		/// При неверном пароле или недоступном сервере выбрасывает исключение
		/// </summary>
		/// <param name="host">Имя или IP адрес сервера</param>
		/// <param name="port">Порт</param>
		/// <param name="user">Имя пользователя</param>
		/// <param name="password">Пароль</param>
		/// <param name="mode">Режим передачи данных</param>
		public void Open(string host, int port, string user, string password, FTPMode mode)
		{
			this.Close();

			this.host = host;
			this.port = port;
			this.credentials = new NetworkCredential(user, password);
			this.mode = mode;
			this.currentDirectory = string.Empty;

			try
			{
				FtpWebRequest request = this.CreateRequest(string.Empty, WebRequestMethods.Ftp.PrintWorkingDirectory, FTPFileTransferType.Binary);
				using (request.GetResponse()) { }
			}
			catch (WebException exc)
			{
				throw WrapException(exc, true);
			}

			this.isOpened = true;
		}

		/// <summary>
		/// Переходит в указанный каталог (абсолютный путь отсчитывается от каталога входа).
		/// Существование каталога проверяется запросом его списка файлов
		/// </summary>
		/// <param name="directory">Каталог</param>
		public void SetCurrentDirectory(string directory)
		{
			this.CheckOpened();

			string target = CombinePath(this.currentDirectory, directory);
			FtpWebRequest request = this.CreateRequest(target.Length == 0 ? target : target + "/", WebRequestMethods.Ftp.ListDirectory, FTPFileTransferType.ASCII);
			using (FtpWebResponse response = GetResponse(request))
			{
				CopyData(response.GetResponseStream(), Stream.Null);
			}

			this.currentDirectory = target;
		}

		/// <summary>
		/// Отправляет локальный файл на сервер
		/// </summary>
		/// <param name="localPath">Путь к локальному файлу</param>
		/// <param name="remoteFile">Имя файла на сервере (относительно текущего каталога)</param>
		/// <param name="type">Тип передачи</param>
		public void SendFile(string localPath, string remoteFile, FTPFileTransferType type)
		{
			this.CheckOpened();

			using (FileStream file = File.OpenRead(localPath))
			{
				FtpWebRequest request = this.CreateRequest(CombinePath(this.currentDirectory, remoteFile), WebRequestMethods.Ftp.UploadFile, type);
				request.ContentLength = file.Length;
				try
				{
					using (Stream stream = request.GetRequestStream())
					{
						file.CopyTo(stream);
					}
					using (request.GetResponse()) { }
				}
				catch (WebException exc)
				{
					throw WrapException(exc, false);
				}
			}
		}

		/// <summary>
		/// Загружает файл с сервера в локальный файл
		/// </summary>
		/// <param name="remoteFile">Имя файла на сервере (относительно текущего каталога)</param>
		/// <param name="localPath">Путь к локальному файлу</param>
		/// <param name="type">Тип передачи</param>
		public void GetFile(string remoteFile, string localPath, FTPFileTransferType type)
		{
			this.CheckOpened();

			FtpWebRequest request = this.CreateRequest(CombinePath(this.currentDirectory, remoteFile), WebRequestMethods.Ftp.DownloadFile, type);
			using (FtpWebResponse response = GetResponse(request))
			{
				using (FileStream file = File.Create(localPath))
				{
					CopyData(response.GetResponseStream(), file);
				}
			}
		}

		/// <summary>
		/// Загружает файл с сервера в поток
		/// </summary>
		/// <param name="remoteFile">Имя файла на сервере (относительно текущего каталога)</param>
		/// <param name="target">Поток, в который записываются данные</param>
		/// <param name="type">Тип передачи</param>
		public void GetStream(string remoteFile, Stream target, FTPFileTransferType type)
		{
			this.CheckOpened();

			FtpWebRequest request = this.CreateRequest(CombinePath(this.currentDirectory, remoteFile), WebRequestMethods.Ftp.DownloadFile, type);
			using (FtpWebResponse response = GetResponse(request))
			{
				CopyData(response.GetResponseStream(), target);
			}
		}

		/// <summary>
		/// Закрывает соединение. Запросы не держат соединение открытым, поэтому сбрасывается только состояние
		/// </summary>
		public void Close()
		{
			this.isOpened = false;
			this.currentDirectory = string.Empty;
		}

		/// <summary>
		/// Проверяет, что соединение было открыто
		/// </summary>
		private void CheckOpened()
		{
			if (!this.isOpened)
				throw new FTPException(1);
		}

		/// <summary>
		/// Создаёт запрос к файлу или каталогу на сервере с параметрами соединения
		/// </summary>
		/// <param name="path">Путь относительно каталога входа</param>
		/// <param name="method">Команда FTP (WebRequestMethods.Ftp)</param>
		/// <param name="type">Тип передачи</param>
		/// <returns></returns>
		private FtpWebRequest CreateRequest(string path, string method, FTPFileTransferType type)
		{
			Uri uri = new Uri("ftp://" + this.host + ":" + this.port + "/" + path);

			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
			request.Method = method;
			request.Credentials = this.credentials;
			request.UsePassive = this.mode == FTPMode.Passive;
			request.UseBinary = type == FTPFileTransferType.Binary;
			request.KeepAlive = false;
			request.Proxy = null;
			request.Timeout = TimeoutMilliseconds;
			request.ReadWriteTimeout = TimeoutMilliseconds;
			return request;
		}

		/// <summary>
		/// Получает ответ сервера; ошибки преобразуются в исключение с кодом ответа FTP в тексте
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <returns></returns>
		private static FtpWebResponse GetResponse(FtpWebRequest request)
		{
			try
			{
				return (FtpWebResponse)request.GetResponse();
			}
			catch (WebException exc)
			{
				throw WrapException(exc, false);
			}
		}

		/// <summary>
		/// Копирует данные из потока ответа сервера в поток назначения и закрывает поток ответа.
		/// Ошибки чтения из сети оборачиваются в исключение с текстом "Unable to read data"
		/// </summary>
		/// <param name="source">Поток ответа сервера</param>
		/// <param name="target">Поток назначения</param>
		private static void CopyData(Stream source, Stream target)
		{
			try
			{
				using (source)
				{
					source.CopyTo(target);
				}
			}
			catch (Exception exc) when (exc is IOException || exc is WebException)
			{
				throw new Exception("Unable to read data from the server: " + exc.Message, exc);
			}
		}

		/// <summary>
		/// Преобразует WebException в исключение, текст которого содержит
		/// код ответа FTP (например 530, 550), "Couldn't connect to remote server" или "Unable to read data"
		/// </summary>
		/// <param name="exc">Исходное исключение</param>
		/// <param name="connecting">Ошибка возникла при открытии соединения</param>
		/// <returns></returns>
		private static Exception WrapException(WebException exc, bool connecting)
		{
			FtpWebResponse response = exc.Response as FtpWebResponse;
			if (response != null && response.StatusCode != FtpStatusCode.Undefined)
			{
				string code = ((int)response.StatusCode).ToString();
				string description = (response.StatusDescription ?? string.Empty).Trim();
				string text = description.StartsWith(code) ? description : code + " " + description;
				return new Exception("FTP server replied: " + text, exc);
			}

			switch (exc.Status)
			{
				case WebExceptionStatus.NameResolutionFailure:
				case WebExceptionStatus.ConnectFailure:
					return new Exception("Couldn't connect to remote server: " + exc.Message, exc);
				case WebExceptionStatus.Timeout:
					if (connecting)
						return new Exception("Couldn't connect to remote server: " + exc.Message, exc);
					return new Exception("Unable to read data from the server: " + exc.Message, exc);
				case WebExceptionStatus.ReceiveFailure:
				case WebExceptionStatus.ConnectionClosed:
					if (connecting)
						return new Exception("Connection to the server failed: " + exc.Message, exc);
					return new Exception("Unable to read data from the server: " + exc.Message, exc);
				default:
					return new Exception(exc.Message, exc);
			}
		}

		/// <summary>
		/// Объединяет текущий каталог с путём; путь, начинающийся с "/", отсчитывается от каталога входа
		/// </summary>
		/// <param name="current">Текущий каталог</param>
		/// <param name="path">Путь</param>
		/// <returns></returns>
		private static string CombinePath(string current, string path)
		{
			if (path.StartsWith("/") || current.Length == 0)
				return path.Trim('/');
			return current + "/" + path.Trim('/');
		}
	}
}
