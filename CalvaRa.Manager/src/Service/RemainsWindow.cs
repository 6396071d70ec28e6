/*
 * Reports goods remains filtered by group, by store and by comparing the quantity with an entered
 * number, and exports the list last shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Model.ViewModel;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using CalvaRa.Manager.Settings;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Отчет: остатки товаров по группе, складу и условию на количество
	/// </summary>
	public class RemainsWindow : Form
	{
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
			FlowLayoutPanel filterPanel = ReportControls.CreateFilterPanel();
			groupCombo = ReportControls.AddField(filterPanel, @"Группа:", ReportControls.CreateCombo(@"любая"));
			storeCombo = ReportControls.AddField(filterPanel, @"Склад:", ReportControls.CreateCombo(@"любой"));

			signCombo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 50 };
			foreach (MathSignEnum sign in Enum.GetValues(typeof(MathSignEnum)))
			{
				signCombo.Items.Add(new FilterItem(sign.GetTypeDescription(), sign));
			}
			signCombo.SelectedIndex = 0;
			ReportControls.AddField(filterPanel, @"Количество:", signCombo);
			countBox = new TextBox { Width = 80 };
			filterPanel.Controls.Add(countBox);

			remainsGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(remainsGrid, "GroupName", @"Группа", 150);
			ReportControls.AddColumn(remainsGrid, "GoodsName", @"Товар", 250);
			ReportControls.AddColumn(remainsGrid, "Price", @"Цена", 90, @"N2");
			ReportControls.AddColumn(remainsGrid, "Count", @"Количество", 90);
			ReportControls.AddColumn(remainsGrid, "Sum", @"Стоимость", 100, @"N2");

			ReportControls.LayOutReport(this, @"Остатки товаров", 480, filterPanel, remainsGrid, showButton_Click, exportButton_Click);
			Load += (sender, e) => ReportControls.Run(@"загрузки списков", () =>
			{
				ReportControls.FillGroups(groupCombo);
				ReportControls.FillStores(storeCombo);
			});
		}

		private void showButton_Click(object sender, EventArgs e)
		{
			// An empty field skips the check. Otherwise, a value DecimalParser rejects stops with
			// a warning before any query. The trimmed text, not the parsed number, goes into the
			// filter.
			string count = countBox.Text.Trim();
			if (count.Length != 0)
			{
				try
				{
					DecimalParser.Parse(count);
				}
				catch (Exception)
				{
					DialogLayout.Warn(@"Количество указано неверно!");
					return;
				}
			}

			ReportControls.Run(@"формирования отчета", () =>
			{
				// signCombo has no "any" item and starts at the first enum value, so the Sign cast
				// always gets a value.
				RemainsFilter filter = new RemainsFilter
				{
					GroupId = (int?)ReportControls.GetValue(groupCombo),
					StoreId = (int?)ReportControls.GetValue(storeCombo),
					Sign = (MathSignEnum)ReportControls.GetValue(signCombo),
					Count = count
				};

				shownRemains = ReportFacade.FindGoodsRemainsByFilter(filter);
				remainsGrid.DataSource = shownRemains;
			});
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			ReportControls.Export(shownRemains != null, @"Remains.xls", fileName => ExportFacade.ExportRemains(shownRemains, fileName));
		}
	}
}
