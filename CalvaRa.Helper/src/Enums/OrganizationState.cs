using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Состояние организации в справочнике ЕГАИС
	/// </summary>
	public enum OrganizationState
	{
		[Description("Неизвестно")]
		Unknown = 0,

		[Description("Действующая")]
		Actual = 1,

		[Description("Удалена")]
		Deleted = 2
	}
}
