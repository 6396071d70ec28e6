using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Очистка остатков товаров на одном складе или на всех складах
	/// </summary>
	public class DeleteRemainsForm : Form
	{
		private FlowLayoutPanel storePanel;
		private FlowLayoutPanel buttonsPanel;
		private ComboBox storeCombo;
		private Button clearButton;
		private Button cancelButton;

		public DeleteRemainsForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			storePanel = new FlowLayoutPanel();
			storePanel.Dock = DockStyle.Fill;
			storeCombo = ReportControls.AddField(storePanel, @"Склад:", ReportControls.CreateCombo(@"Все склады"));
			storeCombo.Width = 200;

			clearButton = ReportControls.CreateButton(@"Очистить", clearButton_Click);
			cancelButton = ReportControls.CreateButton(@"Отмена", null);
			cancelButton.DialogResult = DialogResult.Cancel;

			buttonsPanel = new FlowLayoutPanel();
			buttonsPanel.Dock = DockStyle.Bottom;
			buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonsPanel.Height = 36;
			buttonsPanel.Controls.Add(cancelButton);
			buttonsPanel.Controls.Add(clearButton);

			Controls.Add(storePanel);
			Controls.Add(buttonsPanel);
			ClientSize = new Size(300, 80);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			CancelButton = cancelButton;
			Text = @"Очистка остатков товаров";
			Load += DeleteRemainsForm_Load;
		}

		private void DeleteRemainsForm_Load(object sender, EventArgs e)
		{
			try
			{
				ReportControls.FillStores(storeCombo);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки списка складов произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			try
			{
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
				DialogResult = DialogResult.OK;
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время очистки остатков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
