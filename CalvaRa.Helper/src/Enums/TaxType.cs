using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Ставка НДС (коды ставок фискального документа)
	/// </summary>
	public enum TaxType
	{
		[Description("НДС 18%")]
		Vat18 = 1,

		[Description("НДС 10%")]
		Vat10 = 2,

		[Description("НДС 18/118")]
		Vat18118 = 3,

		[Description("НДС 10/110")]
		Vat10110 = 4,

		[Description("НДС 0%")]
		Without = 5,

		[Description("Без НДС")]
		NoTax = 6
	}
}
