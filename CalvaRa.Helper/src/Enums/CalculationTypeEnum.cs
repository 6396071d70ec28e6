/*
 * Defines the calculation sign values; GetTypeDescription returns each Description as the display
 * label.
 */
using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Признак расчета
	/// </summary>
	public enum CalculationTypeEnum
	{
		[Description("Приход")]
		Sale = 1,

		[Description("Возврат прихода")]
		ReturnSale = 2,

		[Description("Расход")]
		Buy = 3,

		[Description("Возврат расхода")]
		ReturnBuy = 4
	}
}
