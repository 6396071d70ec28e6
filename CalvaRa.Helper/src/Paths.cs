using System.IO;

namespace CalvaRa.Helper
{
	/// <summary>
	/// Пути к файлам программы
	/// </summary>
	public static class Paths
	{
		/// <summary>
		/// Файл базы данных
		/// </summary>
		public static readonly string DBase = Path.Combine(Path.Combine(System.Environment.CurrentDirectory, "db"), "CalvaRa.db");

		/// <summary>
		/// Справочник видов алкогольной продукции
		/// </summary>
		public static readonly string AlcoholTypes = Path.Combine(System.Environment.CurrentDirectory, "AlcoholTypes.csv");

		/// <summary>
		/// Документация
		/// </summary>
		public static readonly string Documentation = Path.Combine(System.Environment.CurrentDirectory, "Documentation.html");
	}
}
