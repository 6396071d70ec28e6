namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Поле поиска товара
	/// </summary>
	public enum FindField
	{
		Code,
		Barcode,
		VendorCode,
		Id
	}
}
