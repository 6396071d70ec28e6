using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Model.Filters;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using CalvaRa.Helper.Validation;
using CalvaRa.Manager.Settings;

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
			FlowLayoutPanel field = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
			field.Controls.Add(new Label { Text = caption, AutoSize = true, MinimumSize = new Size(60, 0), Margin = new Padding(3, 7, 0, 0) });
			field.Controls.Add(control);
			parent.Controls.Add(field);
			return control;
		}

		/// <summary>
		/// Поле даты со временем: начало или конец текущего дня
		/// </summary>
		public static DateTimePicker CreateDatePicker(bool endOfDay)
		{
			return new DateTimePicker
			{
				Format = DateTimePickerFormat.Custom,
				CustomFormat = @"dd.MM.yyyy HH:mm",
				Width = 130,
				Value = endOfDay ? DateTime.Today.AddDays(1).AddSeconds(-1) : DateTime.Today
			};
		}

		/// <summary>
		/// Выпадающий список с первым пунктом «любой»
		/// </summary>
		public static ComboBox CreateCombo(string anyText)
		{
			ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140, DropDownWidth = 220 };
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
			combo.Items.AddRange(new CashRegisterProvider().GetAll().Select(x => new FilterItem(string.Format(@"{0} ({1})", x.FactoryNumber, x.Name), x.FactoryNumber)).ToArray());
		}

		/// <summary>
		/// Заполняет список групп товаров (значение - идентификатор группы)
		/// </summary>
		public static void FillGroups(ComboBox combo)
		{
			combo.Items.AddRange(new GroupProvider().GetAll().Select(x => new FilterItem(x.GroupName, x.GroupId)).ToArray());
		}

		/// <summary>
		/// Заполняет список складов (значение - идентификатор склада)
		/// </summary>
		public static void FillStores(ComboBox combo)
		{
			combo.Items.AddRange(new StoreProvider().GetAll().Select(x => new FilterItem(x.StoreName, x.StoreId)).ToArray());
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
			return new DataGridView
			{
				AutoGenerateColumns = false,
				ReadOnly = true,
				AllowUserToAddRows = false,
				AllowUserToDeleteRows = false,
				SelectionMode = DataGridViewSelectionMode.FullRowSelect,
				MultiSelect = false,
				RowHeadersVisible = false,
				Dock = DockStyle.Fill
			};
		}

		/// <summary>
		/// Добавляет в таблицу колонку, связанную со свойством записи
		/// </summary>
		public static void AddColumn(DataGridView grid, string property, string header, int width, string format = null)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn { Name = property + "Column", DataPropertyName = property, HeaderText = header, Width = width };
			column.DefaultCellStyle.Format = format;
			grid.Columns.Add(column);
		}

		/// <summary>
		/// Кнопка панели фильтра
		/// </summary>
		public static Button CreateButton(string text, EventHandler click)
		{
			Button button = new Button { Text = text, AutoSize = true };
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Панель фильтра вверху окна отчета
		/// </summary>
		public static FlowLayoutPanel CreateFilterPanel()
		{
			return new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
		}

		/// <summary>
		/// Раскладывает окно отчета: кнопки «Показать» и «Экспорт в Excel» после полей фильтра, панель фильтра сверху, таблица под ней
		/// </summary>
		public static void LayOutReport(Form form, string title, int height, FlowLayoutPanel filterPanel, DataGridView grid, EventHandler show, EventHandler export)
		{
			filterPanel.Controls.Add(CreateButton(@"Показать", show));
			filterPanel.Controls.Add(CreateButton(@"Экспорт в Excel", export));
			form.Controls.Add(grid);
			form.Controls.Add(filterPanel);
			form.ClientSize = new Size(900, height);
			form.Text = title;
		}

		/// <summary>
		/// Раскладывает диалог очистки: панель полей, под ней кнопки действия и «Отмена»
		/// </summary>
		public static void LayOutDialog(Form form, string title, int height, FlowLayoutPanel fieldsPanel, string actionText, EventHandler action)
		{
			Button cancelButton = CreateButton(@"Отмена", null);
			cancelButton.DialogResult = DialogResult.Cancel;

			FlowLayoutPanel buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			buttonsPanel.Controls.Add(cancelButton);
			buttonsPanel.Controls.Add(CreateButton(actionText, action));

			fieldsPanel.Dock = DockStyle.Fill;
			form.Controls.Add(fieldsPanel);
			form.Controls.Add(buttonsPanel);
			form.ClientSize = new Size(300, height);
			form.CancelButton = cancelButton;
			DialogLayout.MakeDialog(form, title);
		}

		/// <summary>
		/// Выполняет действие; ошибку показывает сообщением «Во время {action} произошла ошибка»
		/// </summary>
		public static void Run(string action, Action work)
		{
			try
			{
				work();
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время {0} произошла ошибка. {1}", action, ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Спрашивает имя файла и выполняет экспорт в Excel; если отчет еще не сформирован (ready = false), просит его сформировать
		/// </summary>
		public static void Export(bool ready, string fileName, Action<string> export)
		{
			if (!ready)
			{
				DialogLayout.Warn(@"Сначала сформируйте отчет кнопкой «Показать».");
				return;
			}

			Run(@"экспорта", () =>
			{
				SaveFileDialog dialog = new SaveFileDialog { Filter = @"Excel (*.xls) | *.xls", FileName = fileName, InitialDirectory = Environment.CurrentDirectory };

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					export(dialog.FileName);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			});
		}
	}

	/// <summary>
	/// Поля фильтра кассовых чеков (окно чеков и очистка чеков)
	/// </summary>
	internal class CheckFilterInputs
	{
		private readonly DateTimePicker fromDatePicker;
		private readonly DateTimePicker toDatePicker;
		private readonly TextBox sessionBox;
		private readonly TextBox numberBox;
		private readonly ComboBox payTypeCombo;
		private readonly ComboBox calculationTypeCombo;
		private readonly ComboBox tillCombo;

		/// <summary>
		/// Создает поля фильтра в указанной панели; список ККТ заполняется при загрузке окна
		/// </summary>
		public CheckFilterInputs(Form form, Control parent)
		{
			fromDatePicker = ReportControls.AddField(parent, @"Дата с:", ReportControls.CreateDatePicker(false));
			toDatePicker = ReportControls.AddField(parent, @"Дата по:", ReportControls.CreateDatePicker(true));
			sessionBox = ReportControls.AddField(parent, @"Смена:", new TextBox { Width = 60 });
			numberBox = ReportControls.AddField(parent, @"Чек:", new TextBox { Width = 60 });
			payTypeCombo = ReportControls.AddField(parent, @"Оплата:", ReportControls.CreateEnumCombo(typeof(PayTypeEnum), @"любая"));
			calculationTypeCombo = ReportControls.AddField(parent, @"Тип:", ReportControls.CreateEnumCombo(typeof(CalculationTypeEnum), @"любой"));
			tillCombo = ReportControls.AddField(parent, @"ККТ:", ReportControls.CreateCombo(@"любая"));
			form.Load += (sender, e) => ReportControls.Run(@"загрузки списка ККТ", () => ReportControls.FillTills(tillCombo));
		}

		/// <summary>
		/// Фильтр по введенным значениям; null, если номер смены или чека содержит не только цифры
		/// </summary>
		public CheckFilter GetFilter()
		{
			if (!InputChecker.IsOnlyDigits(sessionBox.Text.Trim()))
			{
				DialogLayout.Warn(@"Номер смены должен содержать только цифры!");
				return null;
			}
			if (!InputChecker.IsOnlyDigits(numberBox.Text.Trim()))
			{
				DialogLayout.Warn(@"Номер чека должен содержать только цифры!");
				return null;
			}

			return new CheckFilter
			{
				FromDate = fromDatePicker.Value,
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
