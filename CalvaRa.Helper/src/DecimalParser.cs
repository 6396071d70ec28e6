using System.Globalization;

namespace CalvaRa.Helper
{
	public static class DecimalParser
	{
		/// <summary>
		/// Разбирает число, записанное с точкой или с запятой; на неверном тексте бросает исключение
		/// </summary>
		public static decimal Parse(string value)
		{
			return decimal.Parse(value.Trim().Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture);
		}
	}
}
