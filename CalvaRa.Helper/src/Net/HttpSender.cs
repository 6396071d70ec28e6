using System;
using System.IO;
using System.Net;
using System.Text;

namespace CalvaRa.Helper.Net
{
	/// <summary>
	/// Отправляет HTTP-запросы (к УТМ) и возвращает тело ответа как текст UTF-8
	/// </summary>
	public class HttpSender
	{
		/// <summary>
		/// Время ожидания ответа, мс
		/// </summary>
		private readonly int timeout;

		/// <summary>
		/// Метод запроса для Send(Uri)
		/// </summary>
		private readonly string method;

		/// <summary>
		/// Создаёт отправителя GET-запросов
		/// </summary>
		/// <param name="timeoutSeconds">Время ожидания ответа, секунд</param>
		public HttpSender(int timeoutSeconds) : this(timeoutSeconds, "GET") { }

		/// <summary>
		/// Создаёт отправителя запросов с указанным методом (GET, DELETE и т.п.)
		/// </summary>
		/// <param name="timeoutSeconds">Время ожидания ответа, секунд</param>
		/// <param name="method">Метод HTTP</param>
		public HttpSender(int timeoutSeconds, string method)
		{
			this.timeout = timeoutSeconds * 1000;
			this.method = string.IsNullOrEmpty(method) ? "GET" : method.ToUpperInvariant();
		}

		/// <summary>
		/// Отправляет запрос без тела и возвращает тело ответа
		/// </summary>
		/// <param name="uri">Адрес</param>
		/// <returns>Тело ответа в кодировке UTF-8</returns>
		public string Send(Uri uri)
		{
			HttpWebRequest request = this.CreateRequest(uri, this.method);
			return ReadResponse(request);
		}

		/// <summary>
		/// Отправляет POST-запросом документ XML как файл поля xml_file формы multipart/form-data
		/// и возвращает тело ответа
		/// </summary>
		/// <param name="uri">Адрес</param>
		/// <param name="xml">Текст документа</param>
		/// <returns>Тело ответа в кодировке UTF-8</returns>
		public string Send(Uri uri, string xml)
		{
			string boundary = "----CalvaRa" + Guid.NewGuid().ToString("N");

			byte[] body;
			using (MemoryStream stm = new MemoryStream())
			{
				byte[] header = Encoding.UTF8.GetBytes(
					"--" + boundary + "\r\n" +
					"Content-Disposition: form-data; name=\"xml_file\"; filename=\"query.xml\"\r\n" +
					"Content-Type: text/xml; charset=utf-8\r\n" +
					"\r\n");
				byte[] content = Encoding.UTF8.GetBytes(xml ?? string.Empty);
				byte[] footer = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

				stm.Write(header, 0, header.Length);
				stm.Write(content, 0, content.Length);
				stm.Write(footer, 0, footer.Length);
				body = stm.ToArray();
			}

			HttpWebRequest request = this.CreateRequest(uri, "POST");
			request.ContentType = "multipart/form-data; boundary=" + boundary;
			request.ContentLength = body.Length;
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(body, 0, body.Length);
			}

			return ReadResponse(request);
		}

		/// <summary>
		/// Создаёт запрос с заданным методом и временем ожидания
		/// </summary>
		/// <param name="uri">Адрес</param>
		/// <param name="requestMethod">Метод HTTP</param>
		/// <returns></returns>
		private HttpWebRequest CreateRequest(Uri uri, string requestMethod)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.Method = requestMethod;
			if (this.timeout > 0)
			{
				request.Timeout = this.timeout;
				request.ReadWriteTimeout = this.timeout;
			}
			return request;
		}

		/// <summary>
		/// Получает ответ и читает его тело как текст UTF-8
		/// </summary>
		/// <param name="request">Запрос</param>
		/// <returns></returns>
		private static string ReadResponse(HttpWebRequest request)
		{
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}
	}
}
