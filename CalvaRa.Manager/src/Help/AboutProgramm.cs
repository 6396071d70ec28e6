using System.Reflection;
using System.Windows.Forms;

namespace CalvaRa.Manager.Help
{
	/// <summary>
	/// Окно сведений о программе: название, версия и авторские права из атрибутов сборки.
	/// </summary>
	public class AboutProgramm : Form
	{
		public AboutProgramm()
		{
			AboutLayout.Build(this, @"О программе", 284, AboutLayout.Get<AssemblyProductAttribute>().Product,
				string.Format(@"Версия: {0}", AboutLayout.Assembly.GetName().Version));
		}
	}
}
