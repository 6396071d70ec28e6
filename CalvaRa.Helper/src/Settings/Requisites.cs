using System;

namespace CalvaRa.Helper.Settings
{
	/// <summary>
	/// Реквизиты организации в ФСРАР
	/// </summary>
	[Serializable]
	public class Requisites
	{
		public string FSRAR_ID
		{
			get;
			set;
		}
	}
}
