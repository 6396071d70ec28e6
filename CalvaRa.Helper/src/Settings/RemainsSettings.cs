using System;
using System.Collections.Generic;

namespace CalvaRa.Helper.Settings
{
	/// <summary>
	/// Настройки списания остатков: идентификаторы складов в порядке приоритета
	/// </summary>
	[Serializable]
	public class RemainsSettings
	{
		public List<int> Priority
		{
			get;
			set;
		}
	}
}
