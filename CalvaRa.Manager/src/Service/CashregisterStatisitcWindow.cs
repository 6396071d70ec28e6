/*
 * Builds a per-register report of check count and sum over a date range, optionally narrowed by
 * payment type, calculation type and a single register. The filter and the list last shown are
 * kept together, so export writes what is on screen, and export before the first show is refused.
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
	/// Отчет: число чеков и сумма по каждой ККТ за период
	/// </summary>
	public class CashregisterStatisitcWindow : Form
	{
		private DateTimePicker fromDatePicker;
		private DateTimePicker toDatePicker;
		private ComboBox payTypeCombo;
		private ComboBox calculationTypeCombo;
		private ComboBox tillCombo;
		private DataGridView statisticGrid;

		/// <summary>
		/// Фильтр, по которому сформирован показанный отчет
		/// </summary>
		private CashregisterStatisticFilter shownFilter;
		/// <summary>
		/// Set together with shownFilter, and only after a successful query; both stay null until
		/// then.
		/// </summary>
		private List<CashregisterStatistic> shownStatistics;

		public CashregisterStatisitcWindow()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			FlowLayoutPanel filterPanel = ReportControls.CreateFilterPanel();
			fromDatePicker = ReportControls.AddField(filterPanel, @"Дата с:", ReportControls.CreateDatePicker(false));
			toDatePicker = ReportControls.AddField(filterPanel, @"Дата по:", ReportControls.CreateDatePicker(true));
			payTypeCombo = ReportControls.AddField(filterPanel, @"Оплата:", ReportControls.CreateEnumCombo(typeof(PayTypeEnum), @"любая"));
			calculationTypeCombo = ReportControls.AddField(filterPanel, @"Тип:", ReportControls.CreateEnumCombo(typeof(CalculationTypeEnum), @"любой"));
			tillCombo = ReportControls.AddField(filterPanel, @"ККТ:", ReportControls.CreateCombo(@"любая"));

			statisticGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(statisticGrid, "FactoryNumber", @"Номер ККТ", 150);
			ReportControls.AddColumn(statisticGrid, "CashregisterType", @"Модель ККТ", 200);
			ReportControls.AddColumn(statisticGrid, "CheckCount", @"Чеков", 90);
			ReportControls.AddColumn(statisticGrid, "Sum", @"На сумму", 110, @"N2");

			ReportControls.LayOutReport(this, @"Статистика по ККТ", 480, filterPanel, statisticGrid, showButton_Click, exportButton_Click);
			Load += (sender, e) => ReportControls.Run(@"загрузки списка ККТ", () => ReportControls.FillTills(tillCombo));
		}

		private void showButton_Click(object sender, EventArgs e)
		{
			ReportControls.Run(@"формирования отчета", () =>
			{
				// An "any" item yields null, which leaves that criterion open. Payment and
				// calculation types arrive as enum integers.
				CashregisterStatisticFilter filter = new CashregisterStatisticFilter
				{
					FromDate = fromDatePicker.Value,
					ToDate = toDatePicker.Value,
					PayType = (int?)ReportControls.GetValue(payTypeCombo),
					CalculationType = (int?)ReportControls.GetValue(calculationTypeCombo),
					FactoryNumber = (string)ReportControls.GetValue(tillCombo)
				};

				shownStatistics = ReportFacade.FindCashregisterStatisticByFilter(filter);
				shownFilter = filter;
				statisticGrid.DataSource = shownStatistics;
			});
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			ReportControls.Export(shownFilter != null, @"Statistics.xls", fileName => ExportFacade.ExportStatistics(shownStatistics, shownFilter, fileName));
		}
	}
}
