using System.Reflection;
using System.Windows.Forms;

namespace CalvaRa.Manager.Help
{
	/// <summary>
	/// Окно сведений о разработчике: компания и авторские права из атрибутов сборки.
	/// </summary>
	public class AboutDeveloper : Form
	{
		public AboutDeveloper()
		{
			AboutLayout.Build(this, @"О разработчике", 324, string.Format(@"Разработчик: {0}", AboutLayout.Get<AssemblyCompanyAttribute>().Company),
				string.Format(@"Программа: {0}, версия {1}", AboutLayout.Get<AssemblyProductAttribute>().Product, AboutLayout.Assembly.GetName().Version));
		}
	}
}
