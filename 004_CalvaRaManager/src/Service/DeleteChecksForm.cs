using System.Windows.Forms;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Заготовка окна: полная версия пишется отдельно.
	/// </summary>
	public class DeleteChecksForm : Form
	{
		public DeleteChecksForm()
		{
		}
	}
}
