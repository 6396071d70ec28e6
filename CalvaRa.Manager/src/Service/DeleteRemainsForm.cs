/*
 * Clears goods remains for the chosen store, or for every store when the first item is selected,
 * after the user confirms.
 */
using System;
using System.Windows.Forms;
using CalvaRa.Core.Providers;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Очистка остатков товаров на одном складе или на всех складах
	/// </summary>
	public class DeleteRemainsForm : Form
	{
		private ComboBox storeCombo;

		public DeleteRemainsForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			FlowLayoutPanel storePanel = new FlowLayoutPanel();
			storeCombo = ReportControls.AddField(storePanel, @"Склад:", ReportControls.CreateCombo(@"Все склады"));
			storeCombo.Width = 200;
			ReportControls.LayOutDialog(this, @"Очистка остатков товаров", 80, storePanel, @"Очистить", clearButton_Click);
			Load += (sender, e) => ReportControls.Run(@"загрузки списка складов", () => ReportControls.FillStores(storeCombo));
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			ReportControls.Run(@"очистки остатков", () =>
			{
				// The first item carries a null value, so a null storeId means all stores. Both
				// the question and the provider call branch on it.
				int? storeId = (int?)ReportControls.GetValue(storeCombo);
				string question = storeId.HasValue
					? string.Format(@"Очистить остатки товаров на складе «{0}»?", storeCombo.Text)
					: @"Очистить остатки товаров на всех складах?";

				if (MessageBox.Show(question, @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				if (storeId.HasValue)
				{
					new RemainsProvider().ClearRemainsFromStore(storeId.Value);
				}
				else
				{
					new RemainsProvider().ClearAllRemains();
				}

				MessageBox.Show(@"Остатки товаров очищены", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				// Reached only after a successful clear; an exception inside Run leaves the dialog
				// open.
				DialogResult = DialogResult.OK;
			});
		}
	}
}
