/*
 * Serializable user account. Default returns a new object on every call and leaves Role at its
 * enum's default value.
 */
using System;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Helper.Settings
{
	[Serializable]
	public class User
	{
		public UserRole Role
		{
			get;
			set;
		}
		public string Name
		{
			get;
			set;
		}
		public string Password
		{
			get;
			set;
		}

		public static User Default
		{
			get
			{
				User user = new User();
				user.Name = "Администратор";
				user.Password = "1";
				return user;
			}
		}
	}
}
