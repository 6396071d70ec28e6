using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;

namespace CalvaRa.Manager.Net
{
	/// <summary>
	/// Кассовый сервер: принимает чеки от ККТ.
	/// Один запрос на соединение, строки UTF-8: заводской номер ККТ, затем Base64 от IV (16 байт)
	/// и шифротекста AES-128-CBC чека (XML класса Check) на ключе этой ККТ. Ответ: OK или ERROR текст.
	/// </summary>
	public class TCPServer
	{
		private readonly string ip;
		private readonly int port;
		private TcpListener listener;
		private Thread thread;

		public TCPServer(string ip, int port)
		{
			this.ip = ip;
			this.port = port;
		}

		/// <summary>
		/// Сервер принимает соединения
		/// </summary>
		public bool IsRunning
		{
			get;
			private set;
		}

		/// <summary>
		/// Начинает прием соединений в фоновом потоке
		/// </summary>
		public void Start()
		{
			listener = new TcpListener(IPAddress.Parse(ip), port);
			listener.Start();
			IsRunning = true;

			thread = new Thread(Listen) { IsBackground = true };
			thread.Start(listener);
		}

		/// <summary>
		/// Останавливает прием соединений
		/// </summary>
		public void Stop()
		{
			IsRunning = false;
			if (listener != null)
			{
				listener.Stop();
			}
		}

		private void Listen(object state)
		{
			var current = (TcpListener)state;
			try
			{
				while (true)
				{
					TcpClient client = current.AcceptTcpClient();
					ThreadPool.QueueUserWorkItem(x => Handle((TcpClient)x), client);
				}
			}
			catch
			{
				// Остановка слушателя прерывает ожидание соединения.
			}
		}

		private static void Handle(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					var reader = new StreamReader(stream, new UTF8Encoding(false));
					var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };

					string factoryNumber = reader.ReadLine();
					string message = reader.ReadLine();

					writer.WriteLine(Process(factoryNumber, message));
				}
				catch
				{
					// Соединение оборвано: ответить некому.
				}
			}
		}

		/// <summary>
		/// Разбирает и сохраняет чек, возвращает строку ответа
		/// </summary>
		public static string Process(string factoryNumber, string message)
		{
			try
			{
				if (string.IsNullOrEmpty(factoryNumber) || new CashRegisterProvider().GetCashRegisterByFactoryNumber(factoryNumber) == null)
				{
					return "ERROR Неизвестная ККТ";
				}

				Check check;
				try
				{
					check = Decrypt(KeyReader.GetKey(factoryNumber), message);
				}
				catch
				{
					return "ERROR Неверный формат сообщения";
				}

				check.FactoryNumber = factoryNumber;
				var provider = new CheckProvider();
				if (!provider.CheckIsRegistered(factoryNumber, check.SessionNumber, check.CheckNumber))
				{
					check.IsHandle = false;
					provider.AddCheck(check);
				}
				return "OK";
			}
			catch (Exception ex)
			{
				return "ERROR " + ex.Message.Replace('\n', ' ').Replace('\r', ' ');
			}
		}

		private static Check Decrypt(byte[] key, string message)
		{
			byte[] data = Convert.FromBase64String(message);
			using (var aes = Aes.Create())
			{
				aes.Key = key;
				aes.IV = SubArray(data, 0, 16);
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
					using (var reader = new StringReader(Encoding.UTF8.GetString(plain)))
					{
						return (Check)new XmlSerializer(typeof(Check)).Deserialize(reader);
					}
				}
			}
		}

		private static byte[] SubArray(byte[] data, int offset, int length)
		{
			var result = new byte[length];
			Array.Copy(data, offset, result, 0, length);
			return result;
		}
	}
}
