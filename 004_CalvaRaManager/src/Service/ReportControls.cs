using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Model;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Service
{
	/// <summary>
	/// Пункт выпадающего списка фильтра: текст и значение (null означает «любой»)
	/// </summary>
	internal class FilterItem
	{
		public FilterItem(string text, object value)
		{
			Text = text;
			Value = value;
		}

		public string Text { get; private set; }

		public object Value { get; private set; }

		public override string ToString()
		{
			return Text;
		}
	}

	/// <summary>
	/// Общие элементы окон отчетов и очистки: поля фильтра, таблица, экспорт
	/// </summary>
	internal static class ReportControls
	{
		/// <summary>
		/// Добавляет в панель подпись и поле ввода
		/// </summary>
		public static T AddField<T>(Control parent, string caption, T control) where T : Control
		{
			FlowLayoutPanel field = new FlowLayoutPanel();
			field.AutoSize = true;
			field.WrapContents = false;
			field.Margin = new Padding(0);

			Label label = new Label();
			label.Text = caption;
			label.AutoSize = true;
			label.MinimumSize = new Size(60, 0);
			label.Margin = new Padding(3, 7, 0, 0);

			field.Controls.Add(label);
			field.Controls.Add(control);
			parent.Controls.Add(field);
			return control;
		}

		/// <summary>
		/// Поле даты со временем: начало или конец текущего дня
		/// </summary>
		public static DateTimePicker CreateDatePicker(bool endOfDay)
		{
			DateTimePicker picker = new DateTimePicker();
			picker.Format = DateTimePickerFormat.Custom;
			picker.CustomFormat = @"dd.MM.yyyy HH:mm";
			picker.Width = 130;
			picker.Value = endOfDay ? DateTime.Today.AddDays(1).AddSeconds(-1) : DateTime.Today;
			return picker;
		}

		/// <summary>
		/// Выпадающий список с первым пунктом «любой»
		/// </summary>
		public static ComboBox CreateCombo(string anyText)
		{
			ComboBox combo = new ComboBox();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Width = 140;
			combo.DropDownWidth = 220;
			combo.Items.Add(new FilterItem(anyText, null));
			combo.SelectedIndex = 0;
			return combo;
		}

		/// <summary>
		/// Выпадающий список значений перечисления (значение - число) с первым пунктом «любой»
		/// </summary>
		public static ComboBox CreateEnumCombo(Type enumType, string anyText)
		{
			ComboBox combo = CreateCombo(anyText);
			foreach (Enum value in Enum.GetValues(enumType))
			{
				combo.Items.Add(new FilterItem(value.GetTypeDescription(), Convert.ToInt32(value)));
			}
			return combo;
		}

		/// <summary>
		/// Заполняет список ККТ (значение - заводской номер)
		/// </summary>
		public static void FillTills(ComboBox combo)
		{
			foreach (CashRegister till in new CashRegisterProvider().GetAll())
			{
				combo.Items.Add(new FilterItem(string.Format(@"{0} ({1})", till.FactoryNumber, till.Name), till.FactoryNumber));
			}
		}

		/// <summary>
		/// Заполняет список групп товаров (значение - идентификатор группы)
		/// </summary>
		public static void FillGroups(ComboBox combo)
		{
			foreach (Group group in new GroupProvider().GetAll())
			{
				combo.Items.Add(new FilterItem(group.GroupName, group.GroupId));
			}
		}

		/// <summary>
		/// Заполняет список складов (значение - идентификатор склада)
		/// </summary>
		public static void FillStores(ComboBox combo)
		{
			foreach (Store store in new StoreProvider().GetAll())
			{
				combo.Items.Add(new FilterItem(store.StoreName, store.StoreId));
			}
		}

		/// <summary>
		/// Значение выбранного пункта; null для «любой»
		/// </summary>
		public static object GetValue(ComboBox combo)
		{
			FilterItem item = combo.SelectedItem as FilterItem;
			return item == null ? null : item.Value;
		}

		/// <summary>
		/// Таблица только для чтения с выбором целой строки; колонки добавляются AddColumn
		/// </summary>
		public static DataGridView CreateGrid()
		{
			DataGridView grid = new DataGridView();
			grid.AutoGenerateColumns = false;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grid.MultiSelect = false;
			grid.RowHeadersVisible = false;
			grid.Dock = DockStyle.Fill;
			return grid;
		}

		/// <summary>
		/// Добавляет в таблицу колонку, связанную со свойством записи
		/// </summary>
		public static void AddColumn(DataGridView grid, string property, string header, int width, string format)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.Name = property + "Column";
			column.DataPropertyName = property;
			column.HeaderText = header;
			column.Width = width;
			column.DefaultCellStyle.Format = format;
			grid.Columns.Add(column);
		}

		/// <summary>
		/// Кнопка панели фильтра
		/// </summary>
		public static Button CreateButton(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.AutoSize = true;
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Спрашивает имя файла и выполняет экспорт в Excel
		/// </summary>
		public static void Export(string fileName, Action<string> export)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.xls) | *.xls";
				dialog.FileName = fileName;
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					export(dialog.FileName);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Сообщение, если экспорт запрошен до формирования отчета
		/// </summary>
		public static void ShowNotReady()
		{
			MessageBox.Show(@"Сначала сформируйте отчет кнопкой «Показать».", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	/// <summary>
	/// Поля фильтра кассовых чеков (окно чеков и очистка чеков)
	/// </summary>
	internal class CheckFilterInputs
	{
		private readonly DateTimePicker upDatePicker;
		private readonly DateTimePicker toDatePicker;
		private readonly TextBox sessionBox;
		private readonly TextBox numberBox;
		private readonly ComboBox payTypeCombo;
		private readonly ComboBox calculationTypeCombo;
		private readonly ComboBox tillCombo;

		/// <summary>
		/// Создает поля фильтра в указанной панели
		/// </summary>
		public CheckFilterInputs(Control parent)
		{
			upDatePicker = ReportControls.AddField(parent, @"Дата с:", ReportControls.CreateDatePicker(false));
			toDatePicker = ReportControls.AddField(parent, @"Дата по:", ReportControls.CreateDatePicker(true));
			sessionBox = ReportControls.AddField(parent, @"Смена:", new TextBox { Width = 60 });
			numberBox = ReportControls.AddField(parent, @"Чек:", new TextBox { Width = 60 });
			payTypeCombo = ReportControls.AddField(parent, @"Оплата:", ReportControls.CreateEnumCombo(typeof(PayTypeEnum), @"любая"));
			calculationTypeCombo = ReportControls.AddField(parent, @"Тип:", ReportControls.CreateEnumCombo(typeof(CalculationTypeEnum), @"любой"));
			tillCombo = ReportControls.AddField(parent, @"ККТ:", ReportControls.CreateCombo(@"любая"));
		}

		/// <summary>
		/// Заполняет список ККТ из базы
		/// </summary>
		public void FillTills()
		{
			ReportControls.FillTills(tillCombo);
		}

		/// <summary>
		/// Фильтр по введенным значениям; null, если номер смены или чека содержит не только цифры
		/// </summary>
		public CheckFilter GetFilter()
		{
			if (!InputChecker.IsOnlyDigits(sessionBox.Text.Trim()))
			{
				MessageBox.Show(@"Номер смены должен содержать только цифры!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return null;
			}
			if (!InputChecker.IsOnlyDigits(numberBox.Text.Trim()))
			{
				MessageBox.Show(@"Номер чека должен содержать только цифры!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return null;
			}

			return new CheckFilter
			{
				UpDate = upDatePicker.Value,
				ToDate = toDatePicker.Value,
				Session = ParseNumber(sessionBox.Text),
				CheckNumber = ParseNumber(numberBox.Text),
				PayType = (int?)ReportControls.GetValue(payTypeCombo),
				CalculationType = (int?)ReportControls.GetValue(calculationTypeCombo),
				FactoryNumber = (string)ReportControls.GetValue(tillCombo)
			};
		}

		/// <summary>
		/// Число из поля; пустое поле - null
		/// </summary>
		private static int? ParseNumber(string text)
		{
			text = text.Trim();
			return text.Length == 0 ? (int?)null : int.Parse(text);
		}
	}
}
