using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Отчет: кассовые чеки по фильтру и позиции выбранного чека
	/// </summary>
	public class ChecksWindow : Form
	{
		private FlowLayoutPanel filterPanel;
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
			filterPanel = new FlowLayoutPanel();
			filterPanel.Dock = DockStyle.Top;
			filterPanel.AutoSize = true;
			filterInputs = new CheckFilterInputs(filterPanel);
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Показать", showButton_Click));
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Экспорт в Excel", exportButton_Click));

			checksGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(checksGrid, "FactoryNumber", @"Номер ККТ", 110, null);
			ReportControls.AddColumn(checksGrid, "CheckDate", @"Дата", 120, @"dd.MM.yyyy HH:mm");
			ReportControls.AddColumn(checksGrid, "SessionNumber", @"Смена", 60, null);
			ReportControls.AddColumn(checksGrid, "CheckNumber", @"Чек", 60, null);
			ReportControls.AddColumn(checksGrid, "Sum", @"Сумма", 90, @"N2");
			ReportControls.AddColumn(checksGrid, "CalculationTypeString", @"Тип", 110, null);
			ReportControls.AddColumn(checksGrid, "PayTypeString", @"Оплата", 100, null);
			ReportControls.AddColumn(checksGrid, "TaxSystemString", @"СНО", 120, null);
			checksGrid.SelectionChanged += checksGrid_SelectionChanged;

			positionsGrid = ReportControls.CreateGrid();
			positionsGrid.Dock = DockStyle.Bottom;
			positionsGrid.Height = 160;
			ReportControls.AddColumn(positionsGrid, "GoodsName", @"Товар", 250, null);
			ReportControls.AddColumn(positionsGrid, "Price", @"Цена", 90, @"N2");
			ReportControls.AddColumn(positionsGrid, "Count", @"Количество", 90, null);
			ReportControls.AddColumn(positionsGrid, "Cost", @"Стоимость", 90, @"N2");
			ReportControls.AddColumn(positionsGrid, "TaxString", @"Налог", 100, null);

			Controls.Add(checksGrid);
			Controls.Add(positionsGrid);
			Controls.Add(filterPanel);
			ClientSize = new Size(900, 520);
			Text = @"Кассовые чеки";
			Load += ChecksWindow_Load;
		}

		private void ChecksWindow_Load(object sender, EventArgs e)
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

		private void showButton_Click(object sender, EventArgs e)
		{
			try
			{
				CheckFilter filter = filterInputs.GetFilter();
				if (filter == null)
				{
					return;
				}

				shownChecks = new CheckProvider().FindByFilter(filter).ToList();
				shownFilter = filter;
				checksGrid.DataSource = shownChecks;
				ShowPositions();
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время поиска чеков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void checksGrid_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				ShowPositions();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки позиций чека произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Показывает позиции выбранного чека
		/// </summary>
		private void ShowPositions()
		{
			Check check = checksGrid.CurrentRow == null ? null : checksGrid.CurrentRow.DataBoundItem as Check;
			if (check == null)
			{
				positionsGrid.DataSource = null;
				return;
			}

			Check fullCheck = new CheckProvider().GetFullCheck(check.Id);
			positionsGrid.DataSource = fullCheck == null ? null : fullCheck.Positions;
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			if (shownFilter == null)
			{
				ReportControls.ShowNotReady();
				return;
			}

			ReportControls.Export(@"Checks.xls", fileName => ExportFacade.ExportChecks(shownChecks, shownFilter, fileName));
		}
	}
}
