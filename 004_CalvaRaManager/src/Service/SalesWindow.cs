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
	/// Отчет: продажи товаров за период
	/// </summary>
	public class SalesWindow : Form
	{
		private FlowLayoutPanel filterPanel;
		private DateTimePicker upDatePicker;
		private DateTimePicker toDatePicker;
		private ComboBox taxCombo;
		private ComboBox groupCombo;
		private ComboBox tillCombo;
		private DataGridView salesGrid;

		/// <summary>
		/// Фильтр, по которому сформирован показанный отчет
		/// </summary>
		private SaleFilter shownFilter;
		private List<Sale> shownSales;

		public SalesWindow()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			filterPanel = new FlowLayoutPanel();
			filterPanel.Dock = DockStyle.Top;
			filterPanel.AutoSize = true;
			upDatePicker = ReportControls.AddField(filterPanel, @"Дата с:", ReportControls.CreateDatePicker(false));
			toDatePicker = ReportControls.AddField(filterPanel, @"Дата по:", ReportControls.CreateDatePicker(true));
			taxCombo = ReportControls.AddField(filterPanel, @"Налог:", ReportControls.CreateEnumCombo(typeof(TaxType), @"любой"));
			groupCombo = ReportControls.AddField(filterPanel, @"Группа:", ReportControls.CreateCombo(@"любая"));
			tillCombo = ReportControls.AddField(filterPanel, @"ККТ:", ReportControls.CreateCombo(@"любая"));
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Показать", showButton_Click));
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Экспорт в Excel", exportButton_Click));

			salesGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(salesGrid, "GroupName", @"Группа", 150, null);
			ReportControls.AddColumn(salesGrid, "GoodsName", @"Товар", 250, null);
			ReportControls.AddColumn(salesGrid, "Price", @"Цена", 90, @"N2");
			ReportControls.AddColumn(salesGrid, "TaxString", @"Налог", 100, null);
			ReportControls.AddColumn(salesGrid, "Count", @"Продано", 90, null);
			ReportControls.AddColumn(salesGrid, "Sum", @"На сумму", 100, @"N2");

			Controls.Add(salesGrid);
			Controls.Add(filterPanel);
			ClientSize = new Size(900, 520);
			Text = @"Продажи товаров";
			Load += SalesWindow_Load;
		}

		private void SalesWindow_Load(object sender, EventArgs e)
		{
			try
			{
				ReportControls.FillGroups(groupCombo);
				ReportControls.FillTills(tillCombo);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки списков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void showButton_Click(object sender, EventArgs e)
		{
			try
			{
				SaleFilter filter = new SaleFilter
				{
					UpDate = upDatePicker.Value,
					ToDate = toDatePicker.Value,
					Tax = (int?)ReportControls.GetValue(taxCombo),
					GroupId = (int?)ReportControls.GetValue(groupCombo),
					FactoryNumber = (string)ReportControls.GetValue(tillCombo)
				};

				shownSales = ReportFacade.FindSaleByFilter(filter);
				shownFilter = filter;
				salesGrid.DataSource = shownSales;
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
			if (shownFilter == null)
			{
				ReportControls.ShowNotReady();
				return;
			}

			ReportControls.Export(@"Sales.xls", fileName => ExportFacade.ExportSales(shownSales, shownFilter, fileName));
		}
	}
}
