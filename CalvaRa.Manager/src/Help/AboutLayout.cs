using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CalvaRa.Manager.Settings;

namespace CalvaRa.Manager.Help
{
	/// <summary>
	/// Общее для окон «О программе» и «О разработчике»: сведения из атрибутов сборки и разметка окна.
	/// </summary>
	internal static class AboutLayout
	{
		/// <summary>
		/// Сборка программы.
		/// </summary>
		public static readonly Assembly Assembly = Assembly.GetExecutingAssembly();

		/// <summary>
		/// Атрибут сборки программы.
		/// </summary>
		public static T Get<T>() where T : Attribute
		{
			return (T)Attribute.GetCustomAttribute(Assembly, typeof(T));
		}

		/// <summary>
		/// Раскладывает окно: строка header полужирным, строка line, авторские права и кнопка ОК.
		/// </summary>
		public static void Build(Form form, string title, int width, string header, string line)
		{
			DialogLayout.AddLabel(form, 12, header).Font = new Font(form.Font, FontStyle.Bold);
			DialogLayout.AddLabel(form, 36, line);
			DialogLayout.AddLabel(form, 58, Get<AssemblyCopyrightAttribute>().Copyright);
			DialogLayout.AddButtons(form, title, width, 86, @"ОК", null);
		}
	}
}
