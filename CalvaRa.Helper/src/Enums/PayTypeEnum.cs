/*
 * Payment types; EnumHelper.GetTypeDescription returns each value's Description text.
 */
using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Тип оплаты
	/// </summary>
	public enum PayTypeEnum
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no member.
		/// </summary>
		[Description("Наличные")]
		Cash = 1,

		[Description("Безналичные")]
		Card = 2
	}
}
