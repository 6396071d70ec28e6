using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Знак сравнения для фильтра остатков
	/// </summary>
	public enum MathSignEnum
	{
		[Description("=")]
		eq,

		[Description("<")]
		lt,

		[Description(">")]
		gt,

		[Description("<=")]
		le,

		[Description(">=")]
		ge
	}
}
