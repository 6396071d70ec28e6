using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Очистка кассовых чеков по фильтру
	/// </summary>
	public class DeleteChecksForm : Form
	{
		private FlowLayoutPanel filterPanel;
		private FlowLayoutPanel buttonsPanel;
		private CheckFilterInputs filterInputs;
		private Button deleteButton;
		private Button cancelButton;

		public DeleteChecksForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			filterPanel = new FlowLayoutPanel();
			filterPanel.Dock = DockStyle.Fill;
			filterPanel.FlowDirection = FlowDirection.TopDown;
			filterInputs = new CheckFilterInputs(filterPanel);

			deleteButton = ReportControls.CreateButton(@"Удалить", deleteButton_Click);
			cancelButton = ReportControls.CreateButton(@"Отмена", null);
			cancelButton.DialogResult = DialogResult.Cancel;

			buttonsPanel = new FlowLayoutPanel();
			buttonsPanel.Dock = DockStyle.Bottom;
			buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonsPanel.Height = 36;
			buttonsPanel.Controls.Add(cancelButton);
			buttonsPanel.Controls.Add(deleteButton);

			Controls.Add(filterPanel);
			Controls.Add(buttonsPanel);
			ClientSize = new Size(300, 250);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			CancelButton = cancelButton;
			Text = @"Очистка кассовых чеков";
			Load += DeleteChecksForm_Load;
		}

		private void DeleteChecksForm_Load(object sender, EventArgs e)
		{
			try
			{
				filterInputs.FillTills();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки списка ККТ произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			try
			{
				CheckFilter filter = filterInputs.GetFilter();
				if (filter == null)
				{
					return;
				}

				if (MessageBox.Show(string.Format(@"Удалить кассовые чеки по фильтру ({0})? Удаленные чеки восстановить нельзя.", filter), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				new CheckProvider().DeleteChecksByFilter(filter);

				MessageBox.Show(@"Кассовые чеки удалены", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				DialogResult = DialogResult.OK;
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время удаления чеков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
