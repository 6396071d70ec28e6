using CalvaRa.Helper.Enums;

namespace CalvaRa.Helper.Converters
{
	public static class OrganizationStateConverter
	{
		/// <summary>
		/// Преобразует состояние организации из документа ЕГАИС; неизвестный текст дает Unknown
		/// </summary>
		public static OrganizationState Convert(string state)
		{
			switch (state)
			{
				case "Actual":
					return OrganizationState.Actual;
				case "Deleted":
					return OrganizationState.Deleted;
				default:
					return OrganizationState.Unknown;
			}
		}
	}
}
