using System.Runtime.InteropServices;

namespace CalvaRa.Helper.Excel
{
	public static class ExcelHelper
	{
		/// <summary>
		/// Освобождает COM-объект Excel; обычный объект и null пропускаются
		/// </summary>
		public static void ReleaseObject(object obj)
		{
			try
			{
				if (obj != null && Marshal.IsComObject(obj))
					Marshal.ReleaseComObject(obj);
			}
			catch
			{
			}
		}
	}
}
