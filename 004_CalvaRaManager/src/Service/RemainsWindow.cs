using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Model.ViewModel;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Отчет: остатки товаров по группе, складу и условию на количество
	/// </summary>
	public class RemainsWindow : Form
	{
		private FlowLayoutPanel filterPanel;
		private ComboBox groupCombo;
		private ComboBox storeCombo;
		private ComboBox signCombo;
		private TextBox countBox;
		private DataGridView remainsGrid;

		/// <summary>
		/// Показанный отчет
		/// </summary>
		private List<GoodsRemains> shownRemains;

		public RemainsWindow()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			filterPanel = new FlowLayoutPanel();
			filterPanel.Dock = DockStyle.Top;
			filterPanel.AutoSize = true;
			groupCombo = ReportControls.AddField(filterPanel, @"Группа:", ReportControls.CreateCombo(@"любая"));
			storeCombo = ReportControls.AddField(filterPanel, @"Склад:", ReportControls.CreateCombo(@"любой"));

			signCombo = new ComboBox();
			signCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			signCombo.Width = 50;
			foreach (MathSignEnum sign in Enum.GetValues(typeof(MathSignEnum)))
			{
				signCombo.Items.Add(new FilterItem(sign.GetTypeDescription(), sign));
			}
			signCombo.SelectedIndex = 0;
			ReportControls.AddField(filterPanel, @"Количество:", signCombo);
			countBox = new TextBox();
			countBox.Width = 80;
			filterPanel.Controls.Add(countBox);
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Показать", showButton_Click));
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Экспорт в Excel", exportButton_Click));

			remainsGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(remainsGrid, "GroupName", @"Группа", 150, null);
			ReportControls.AddColumn(remainsGrid, "GoodsName", @"Товар", 250, null);
			ReportControls.AddColumn(remainsGrid, "Price", @"Цена", 90, @"N2");
			ReportControls.AddColumn(remainsGrid, "Count", @"Количество", 90, null);
			ReportControls.AddColumn(remainsGrid, "Sum", @"Стоимость", 100, @"N2");

			Controls.Add(remainsGrid);
			Controls.Add(filterPanel);
			ClientSize = new Size(900, 480);
			Text = @"Остатки товаров";
			Load += RemainsWindow_Load;
		}

		private void RemainsWindow_Load(object sender, EventArgs e)
		{
			try
			{
				ReportControls.FillGroups(groupCombo);
				ReportControls.FillStores(storeCombo);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки списков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void showButton_Click(object sender, EventArgs e)
		{
			string count = countBox.Text.Trim();
			if (count.Length != 0)
			{
				try
				{
					DecimalParser.Parse(count);
				}
				catch (Exception)
				{
					MessageBox.Show(@"Количество указано неверно!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
			}

			try
			{
				RemainsFilter filter = new RemainsFilter
				{
					GroupId = (int?)ReportControls.GetValue(groupCombo),
					StoreId = (int?)ReportControls.GetValue(storeCombo),
					Sign = (MathSignEnum)ReportControls.GetValue(signCombo),
					Count = count
				};

				shownRemains = ReportFacade.FindGoodsRemainsByFilter(filter);
				remainsGrid.DataSource = shownRemains;
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время формирования отчета произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			if (shownRemains == null)
			{
				ReportControls.ShowNotReady();
				return;
			}

			ReportControls.Export(@"Remains.xls", fileName => ExportFacade.ExportRemains(shownRemains, fileName));
		}
	}
}
