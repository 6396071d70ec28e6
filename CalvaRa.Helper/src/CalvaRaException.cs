/*
 * Application exception carrying only a message, thrown for example when creating a folder fails.
 */
using System;

namespace CalvaRa.Helper
{
	public class CalvaRaException : Exception
	{
		public CalvaRaException(string message) : base(message) { }
	}
}
