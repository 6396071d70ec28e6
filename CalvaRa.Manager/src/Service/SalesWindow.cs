/*
 * Builds a sales report window with period, tax, group and till filters above a grid, all laid out
 * by ReportControls. The group and till lists are filled when the form loads. Showing the report
 * queries ReportFacade and binds the result to the grid. Export writes the last shown sales
 * together with their filter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Model.ViewModel;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Отчет: продажи товаров за период
	/// </summary>
	public class SalesWindow : Form
	{
		private DateTimePicker fromDatePicker;
		private DateTimePicker toDatePicker;
		private ComboBox taxCombo;
		private ComboBox groupCombo;
		private ComboBox tillCombo;
		private DataGridView salesGrid;

		/// <summary>
		/// Фильтр, по которому сформирован показанный отчет
		/// </summary>
		private SaleFilter shownFilter;
		/// <summary>
		/// Sales bound to the grid; export uses this list together with shownFilter.
		/// </summary>
		private List<Sale> shownSales;

		public SalesWindow()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			FlowLayoutPanel filterPanel = ReportControls.CreateFilterPanel();
			fromDatePicker = ReportControls.AddField(filterPanel, @"Дата с:", ReportControls.CreateDatePicker(false));
			toDatePicker = ReportControls.AddField(filterPanel, @"Дата по:", ReportControls.CreateDatePicker(true));
			taxCombo = ReportControls.AddField(filterPanel, @"Налог:", ReportControls.CreateEnumCombo(typeof(TaxType), @"любой"));
			groupCombo = ReportControls.AddField(filterPanel, @"Группа:", ReportControls.CreateCombo(@"любая"));
			tillCombo = ReportControls.AddField(filterPanel, @"ККТ:", ReportControls.CreateCombo(@"любая"));

			salesGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(salesGrid, "GroupName", @"Группа", 150);
			ReportControls.AddColumn(salesGrid, "GoodsName", @"Товар", 250);
			ReportControls.AddColumn(salesGrid, "Price", @"Цена", 90, @"N2");
			ReportControls.AddColumn(salesGrid, "TaxString", @"Налог", 100);
			ReportControls.AddColumn(salesGrid, "Count", @"Продано", 90);
			ReportControls.AddColumn(salesGrid, "Sum", @"На сумму", 100, @"N2");

			ReportControls.LayOutReport(this, @"Продажи товаров", 520, filterPanel, salesGrid, showButton_Click, exportButton_Click);
			Load += (sender, e) => ReportControls.Run(@"загрузки списков", () =>
			{
				ReportControls.FillGroups(groupCombo);
				ReportControls.FillTills(tillCombo);
			});
		}

		private void showButton_Click(object sender, EventArgs e)
		{
			ReportControls.Run(@"формирования отчета", () =>
			{
				SaleFilter filter = new SaleFilter
				{
					FromDate = fromDatePicker.Value,
					ToDate = toDatePicker.Value,
					Tax = (int?)ReportControls.GetValue(taxCombo),
					GroupId = (int?)ReportControls.GetValue(groupCombo),
					FactoryNumber = (string)ReportControls.GetValue(tillCombo)
				};

				// Both fields are assigned only after the query returns, so if it throws, the
				// previously shown sales and filter stay a matching pair.
				shownSales = ReportFacade.FindSaleByFilter(filter);
				shownFilter = filter;
				salesGrid.DataSource = shownSales;
			});
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			// Export is allowed only once a report has been shown, because shownFilter stays null
			// until the first successful query.
			ReportControls.Export(shownFilter != null, @"Sales.xls", fileName => ExportFacade.ExportSales(shownSales, shownFilter, fileName));
		}
	}
}
