/*
 * Reads a per-device key from keys/<serial>/<MM><YY>.key under the current directory. MM is the
 * current month as two digits, and YY is the year minus 2000. The key is taken only from a single
 * line of exactly 32 hex characters.
 */
using System;
using System.IO;

namespace CalvaRa.Helper
{
	public static class KeyReader
	{
		/// <summary>
		/// Дефолтный ключ шифрования
		/// </summary>
		private static byte[] DefaultKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		/// <summary>
		/// Возвращает ключ шифрования для указанного серийного номера ККМ
		/// </summary>
		/// <param name="serial"></param>
		/// <returns></returns>
		public static byte[] GetKey(string serial)
		{
			try
			{
				string path = Path.Combine(Environment.CurrentDirectory, "keys");

				path = Path.Combine(path, serial);
				path = Path.Combine(path, DateTime.Now.Month.ToString("D2") + ((DateTime.Now.Year - 2000).ToString() + ".key"));

				if (File.Exists(path))
				{
					string[] lines = File.ReadAllLines(path);
					if (lines.Length == 1)
					{
						string keyAscii = lines[0];
						if (keyAscii.Length == 16 * 2)
						{
							byte[] bytekey = new byte[16];
							for (int i = 0; i < 16; i++)
							{
								// Each byte comes from a pair of hex characters; for example "0a"
								// gives 10.
								string num = keyAscii[i * 2].ToString() + keyAscii[i * 2 + 1].ToString();
								bytekey[i] = Convert.ToByte(num, 16);
							}
							return bytekey;
						}
					}
				}
			}
			catch { }
			// Reached when the file is missing, has more than one line or the wrong length, or
			// when reading or parsing throws.
			return DefaultKey;
		}
	}
}
