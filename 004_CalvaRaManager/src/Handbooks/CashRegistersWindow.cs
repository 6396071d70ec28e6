using System.Windows.Forms;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Заготовка окна: полная версия пишется отдельно.
	/// </summary>
	public class CashRegistersWindow : Form
	{
		public CashRegistersWindow()
		{
		}
	}
}
