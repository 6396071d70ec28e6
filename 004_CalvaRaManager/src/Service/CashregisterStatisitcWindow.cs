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
	/// Отчет: число чеков и сумма по каждой ККТ за период
	/// </summary>
	public class CashregisterStatisitcWindow : Form
	{
		private FlowLayoutPanel filterPanel;
		private DateTimePicker upDatePicker;
		private DateTimePicker toDatePicker;
		private ComboBox payTypeCombo;
		private ComboBox calculationTypeCombo;
		private ComboBox tillCombo;
		private DataGridView statisticGrid;

		/// <summary>
		/// Фильтр, по которому сформирован показанный отчет
		/// </summary>
		private CashregisterStatisticFilter shownFilter;
		private List<CashregisterStatistic> shownStatistics;

		public CashregisterStatisitcWindow()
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
			payTypeCombo = ReportControls.AddField(filterPanel, @"Оплата:", ReportControls.CreateEnumCombo(typeof(PayTypeEnum), @"любая"));
			calculationTypeCombo = ReportControls.AddField(filterPanel, @"Тип:", ReportControls.CreateEnumCombo(typeof(CalculationTypeEnum), @"любой"));
			tillCombo = ReportControls.AddField(filterPanel, @"ККТ:", ReportControls.CreateCombo(@"любая"));
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Показать", showButton_Click));
			filterPanel.Controls.Add(ReportControls.CreateButton(@"Экспорт в Excel", exportButton_Click));

			statisticGrid = ReportControls.CreateGrid();
			ReportControls.AddColumn(statisticGrid, "FactoryNumber", @"Номер ККТ", 150, null);
			ReportControls.AddColumn(statisticGrid, "CashregisterType", @"Модель ККТ", 200, null);
			ReportControls.AddColumn(statisticGrid, "CheckCount", @"Чеков", 90, null);
			ReportControls.AddColumn(statisticGrid, "Sum", @"На сумму", 110, @"N2");

			Controls.Add(statisticGrid);
			Controls.Add(filterPanel);
			ClientSize = new Size(900, 480);
			Text = @"Статистика по ККТ";
			Load += CashregisterStatisitcWindow_Load;
		}

		private void CashregisterStatisitcWindow_Load(object sender, EventArgs e)
		{
			try
			{
				ReportControls.FillTills(tillCombo);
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
				CashregisterStatisticFilter filter = new CashregisterStatisticFilter
				{
					UpDate = upDatePicker.Value,
					ToDate = toDatePicker.Value,
					PayType = (int?)ReportControls.GetValue(payTypeCombo),
					CalculationType = (int?)ReportControls.GetValue(calculationTypeCombo),
					FactoryNumber = (string)ReportControls.GetValue(tillCombo)
				};

				shownStatistics = ReportFacade.FindCashregisterStatisticByFilter(filter);
				shownFilter = filter;
				statisticGrid.DataSource = shownStatistics;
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

			ReportControls.Export(@"Statistics.xls", fileName => ExportFacade.ExportStatistics(shownStatistics, shownFilter, fileName));
		}
	}
}
