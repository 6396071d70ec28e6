using System;

namespace CalvaRa.Helper.Net
{
	public static class IPAddressHelper
	{
		/// <summary>
		/// Возвращает локальный IP адрес компьютера
		/// </summary>
		/// <returns></returns>
		public static string GetLocalIPAddress()
		{
			var localIPs = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
			foreach (var ip in localIPs.AddressList)
			{
				if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
					return ip.ToString();
			}
			throw new Exception("Local IP Address Not Found!");
		}

		/// <summary>
		/// Проверяет корректность введенного IP адреса
		/// </summary>
		/// <param name="ip"></param>
		/// <returns></returns>
		public static bool IsValidIP(string ip)
		{
			try
			{
				System.Net.IPAddress.Parse(ip);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
