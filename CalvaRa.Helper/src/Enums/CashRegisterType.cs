/*
 * Defines cash register kinds, whose Description labels CashRegistersWindow lists in declaration
 * order.
 */
using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Тип контрольно-кассовой техники
	/// </summary>
	public enum CashRegisterType
	{
		[Description("Фискальный регистратор")]
		FiscalRegistrar = 1,

		[Description("Автономная ККТ")]
		Autonomous = 2
	}
}
