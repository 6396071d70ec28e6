/*
 * Serializable UTM connection settings. Default builds a new object on every call, so callers can
 * change it without affecting others.
 */
using System;

namespace CalvaRa.Helper.Settings
{
	[Serializable]
	public class UTMSettings
	{
		public string IP
		{
			get;
			set;
		}
		public int Port
		{
			get;
			set;
		}
		public int Timeout
		{
			get;
			set;
		}
		public static UTMSettings Default
		{
			get
			{
				UTMSettings sets = new UTMSettings();
				sets.IP = "http://localhost";
				sets.Port = 8080;
				sets.Timeout = 5;
				return sets;
			}
		}
	}
}
