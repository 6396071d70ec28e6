/*
 * Deletes the checks matching the shared check filter after an explicit Yes, then closes with
 * DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Очистка кассовых чеков по фильтру
	/// </summary>
	public class DeleteChecksForm : Form
	{
		private CheckFilterInputs filterInputs;

		public DeleteChecksForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			FlowLayoutPanel filterPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown };
			filterInputs = new CheckFilterInputs(this, filterPanel);
			ReportControls.LayOutDialog(this, @"Очистка кассовых чеков", 250, filterPanel, @"Удалить", deleteButton_Click);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			ReportControls.Run(@"удаления чеков", () =>
			{
				CheckFilter filter = filterInputs.GetFilter();
				// Stops on an invalid filter or on any answer other than Yes. The question shows
				// the filter's string form, so the user sees what will be removed.
				if (filter == null
					|| MessageBox.Show(string.Format(@"Удалить кассовые чеки по фильтру ({0})? Удаленные чеки восстановить нельзя.", filter), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				new CheckProvider().DeleteChecksByFilter(filter);

				MessageBox.Show(@"Кассовые чеки удалены", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				DialogResult = DialogResult.OK;
			});
		}
	}
}
