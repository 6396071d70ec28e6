using System;
using System.ComponentModel;

namespace CalvaRa.Helper
{
	public static class EnumHelper
	{
		/// <summary>
		/// Возвращает текст атрибута Description значения перечисления, или имя значения, если атрибута нет
		/// </summary>
		public static string GetTypeDescription(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			if (field == null)
				return value.ToString();
			var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
			return attributes.Length != 0 ? attributes[0].Description : value.ToString();
		}
	}
}
