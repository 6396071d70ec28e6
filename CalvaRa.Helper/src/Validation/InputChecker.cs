using System.Text.RegularExpressions;

namespace CalvaRa.Helper.Validation
{
	public static class InputChecker
	{
		/// <summary>
		/// Проверяет, является ли строка только цифрами
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static bool IsOnlyDigits(string value)
		{
			// The empty string matches because of '*', and only ASCII 0-9 count as digits.
			Regex rx = new Regex(@"^[0-9]*$");
			return rx.IsMatch(value);
		}
	}
}
