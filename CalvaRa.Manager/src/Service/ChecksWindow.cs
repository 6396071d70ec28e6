/*
 * Lists the checks that match the shared check filter in the upper grid. The positions of the
 * selected row appear in the lower grid. Positions are fetched as a full check by id each time the
 * selection changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Отчет: кассовые чеки по фильтру и позиции выбранного чека
	/// </summary>
	public class ChecksWindow : Form
	{
		private CheckFilterInputs filterInputs;
		private DataGridView checksGrid;
		private DataGridView positionsGrid;

		/// <summary>
		/// Фильтр, по которому сформирован показанный список
		/// </summary>
		private CheckFilter shownFilter;
		private List<Check> shownChecks;

		public ChecksWindow()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			FlowLayoutPanel filterPanel = ReportControls.CreateFilterPanel();
			filterInputs = new CheckFilterInputs(this, filterPanel);

			checksGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(checksGrid, "FactoryNumber", @"Номер ККТ", 110);
			ReportControls.AddColumn(checksGrid, "CheckDate", @"Дата", 120, @"dd.MM.yyyy HH:mm");
			ReportControls.AddColumn(checksGrid, "SessionNumber", @"Смена", 60);
			ReportControls.AddColumn(checksGrid, "CheckNumber", @"Чек", 60);
			ReportControls.AddColumn(checksGrid, "Sum", @"Сумма", 90, @"N2");
			ReportControls.AddColumn(checksGrid, "CalculationTypeString", @"Тип", 110);
			ReportControls.AddColumn(checksGrid, "PayTypeString", @"Оплата", 100);
			ReportControls.AddColumn(checksGrid, "TaxSystemString", @"СНО", 120);
			checksGrid.SelectionChanged += (sender, e) => ReportControls.Run(@"загрузки позиций чека", ShowPositions);

			positionsGrid = ReportControls.CreateGrid();
			positionsGrid.Dock = DockStyle.Bottom;
			positionsGrid.Height = 160;
			ReportControls.AddColumn(positionsGrid, "GoodsName", @"Товар", 250);
			ReportControls.AddColumn(positionsGrid, "Price", @"Цена", 90, @"N2");
			ReportControls.AddColumn(positionsGrid, "Count", @"Количество", 90);
			ReportControls.AddColumn(positionsGrid, "Cost", @"Стоимость", 90, @"N2");
			ReportControls.AddColumn(positionsGrid, "TaxString", @"Налог", 100);

			ReportControls.LayOutReport(this, @"Кассовые чеки", 520, filterPanel, checksGrid, showButton_Click, exportButton_Click);
			Controls.Add(positionsGrid);
		}

		private void showButton_Click(object sender, EventArgs e)
		{
			ReportControls.Run(@"поиска чеков", () =>
			{
				CheckFilter filter = filterInputs.GetFilter();
				// GetFilter has already warned about a non-digit session or check number, so no
				// query is made.
				if (filter == null)
				{
					return;
				}

				shownChecks = new CheckProvider().FindByFilter(filter).ToList();
				shownFilter = filter;
				checksGrid.DataSource = shownChecks;
				// Refreshes the lower grid for the current row of the new list. With an empty
				// result the current row is null, and the positions are cleared.
				ShowPositions();
			});
		}

		/// <summary>
		/// Показывает позиции выбранного чека
		/// </summary>
		private void ShowPositions()
		{
			Check check = checksGrid.CurrentRow == null ? null : checksGrid.CurrentRow.DataBoundItem as Check;
			Check fullCheck = check == null ? null : new CheckProvider().GetFullCheck(check.Id);
			positionsGrid.DataSource = fullCheck == null ? null : fullCheck.Positions;
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			ReportControls.Export(shownFilter != null, @"Checks.xls", fileName => ExportFacade.ExportChecks(shownChecks, shownFilter, fileName));
		}
	}
}
