using System;

namespace CalvaRa.Helper.Settings
{
	/// <summary>
	/// Настройки кассового сервера
	/// </summary>
	[Serializable]
	public class TCPServerSettings
	{
		public string IP
		{
			get;
			set;
		}
		public int Port
		{
			get;
			set;
		}
	}
}
