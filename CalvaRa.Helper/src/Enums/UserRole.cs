/*
 * Defines user roles; Administrator is zero, the default of an unset role.
 */
using System.ComponentModel;

namespace CalvaRa.Helper.Enums
{
	/// <summary>
	/// Роль пользователя
	/// </summary>
	public enum UserRole
	{
		[Description("Администратор")]
		Administrator = 0,

		[Description("Пользователь")]
		User = 1
	}
}
