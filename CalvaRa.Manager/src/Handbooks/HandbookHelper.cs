using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Helper;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Parsing;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Общие элементы окон справочников: таблица, кнопки, сообщения, экспорт, запрос в УТМ.
	/// </summary>
	internal static class HandbookHelper
	{
		/// <summary>
		/// Создаёт колонку таблицы, привязанную к свойству.
		/// </summary>
		public static DataGridViewTextBoxColumn Column(string property, string header, int width)
		{
			return new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = header, Width = width };
		}

		/// <summary>
		/// Создаёт таблицу только для чтения на всё окно: заданные колонки, выбор одной строки целиком.
		/// </summary>
		public static DataGridView CreateGrid(params DataGridViewColumn[] columns)
		{
			var grid = new DataGridView();
			grid.AutoGenerateColumns = false;
			grid.Columns.AddRange(columns);
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			grid.MultiSelect = false;
			grid.RowHeadersVisible = false;
			return grid;
		}

		/// <summary>
		/// Объект текущей строки таблицы или null.
		/// </summary>
		public static T Selected<T>(DataGridView grid) where T : class
		{
			return grid.CurrentRow == null ? null : grid.CurrentRow.DataBoundItem as T;
		}

		/// <summary>
		/// Делает текущей первую строку таблицы, объект которой подходит под условие.
		/// </summary>
		public static void SelectRow<T>(DataGridView grid, Func<T, bool> match)
		{
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (match((T) row.DataBoundItem))
				{
					grid.CurrentCell = row.Cells[0];
					break;
				}
			}
		}

		/// <summary>
		/// Создаёт кнопку панели инструментов высотой 25.
		/// </summary>
		public static Button CreateButton(string text, int width, EventHandler click)
		{
			var button = new Button { Size = new Size(width, 25), Text = text };
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Создаёт панель инструментов вверху окна.
		/// </summary>
		public static FlowLayoutPanel CreateToolbar(params Control[] buttons)
		{
			var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 33 };
			panel.Controls.AddRange(buttons);
			return panel;
		}

		/// <summary>
		/// Запрашивает название и описание; false, если пользователь отказался.
		/// </summary>
		public static bool AskNameAndDescription(string caption, ref string name, ref string description)
		{
			using (var dialog = new InputDialog(caption))
			{
				var nameBox = dialog.AddText(@"Название:", name);
				var descriptionBox = dialog.AddText(@"Описание:", description);

				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}

				name = nameBox.Text.Trim();
				description = descriptionBox.Text.Trim();
				return true;
			}
		}

		/// <summary>
		/// Показывает предупреждение.
		/// </summary>
		public static void Warn(string text)
		{
			MessageBox.Show(text, @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Задаёт вопрос "Да/Нет"; true, если пользователь ответил "Да".
		/// </summary>
		public static bool Confirm(string text)
		{
			return MessageBox.Show(text, @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		/// <summary>
		/// Показывает "Во время {action} произошла ошибка. {текст ошибки}".
		/// </summary>
		public static void ShowError(string action, Exception ex)
		{
			MessageBox.Show(string.Format(@"Во время {0} произошла ошибка. {1}", action, ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// Как ShowError, но у CalvaRaException показывает только её собственный текст.
		/// </summary>
		public static void ShowFailure(string action, Exception ex)
		{
			if (ex is CalvaRaException)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				ShowError(action, ex);
			}
		}

		/// <summary>
		/// Выполняет операцию и показывает её ошибку через ShowFailure; true, если ошибки не было.
		/// </summary>
		public static bool Run(string action, Action operation)
		{
			try
			{
				operation();
				return true;
			}
			catch (Exception ex)
			{
				ShowFailure(action, ex);
				return false;
			}
		}

		/// <summary>
		/// Спрашивает файл Excel (по умолчанию fileName в текущей папке) и выгружает в него данные через export.
		/// </summary>
		public static void Export(string fileName, Action<string> export)
		{
			try
			{
				using (var dialog = new SaveFileDialog())
				{
					dialog.Filter = @"Excel (*.xls) | *.xls";
					dialog.FileName = fileName;
					dialog.InitialDirectory = Environment.CurrentDirectory;

					if (dialog.ShowDialog() == DialogResult.OK)
					{
						export(dialog.FileName);
						MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception ex)
			{
				ShowError(@"экспорта", ex);
			}
		}

		/// <summary>
		/// Создаёт верхнюю панель окна справочника ЕГАИС: поле ИНН, кнопки "Запросить" и "Обновить".
		/// </summary>
		public static Panel CreateRequestPanel(TextBox innTextBox, EventHandler request, EventHandler refresh)
		{
			innTextBox.Location = new Point(45, 9);
			innTextBox.MaxLength = 12;
			innTextBox.Size = new Size(120, 20);

			var panel = new Panel { Dock = DockStyle.Top, Height = 38 };
			panel.Controls.AddRange(new Control[]
			                        	{
			                        		new Label { AutoSize = true, Location = new Point(8, 12), Text = @"ИНН:" },
			                        		innTextBox,
			                        		CreateRequestButton(@"Запросить", 171, request),
			                        		CreateRequestButton(@"Обновить", 281, refresh)
			                        	});
			return panel;
		}

		/// <summary>
		/// Создаёт кнопку верхней панели окна справочника ЕГАИС в позиции left.
		/// </summary>
		public static Button CreateRequestButton(string text, int left, EventHandler click)
		{
			var button = new Button { Location = new Point(left, 7), Size = new Size(90, 23), Text = text };
			button.Click += click;
			return button;
		}

		/// <summary>
		/// Отправляет в УТМ запрос справочника по ИНН и сообщает идентификатор запроса.
		/// buildQuery строит текст запроса по идентификатору в ФСРАР и ИНН; innWarning показывается при неверном ИНН.
		/// </summary>
		public static void RequestHandbook(UTMSettings settings, Requisites requisites, string inn, string innWarning,
		                                   RequestType type, Func<string, string, string> buildQuery)
		{
			try
			{
				inn = inn.Trim();

				if (inn.Length == 0 || !InputChecker.IsOnlyDigits(inn))
				{
					Warn(innWarning);
					return;
				}

				if (requisites == null || string.IsNullOrEmpty(requisites.FSRAR_ID))
				{
					Warn(@"Не задан идентификатор в ФСРАР! Укажите его в меню Настройки - Реквизиты в ФСРАР.");
					return;
				}

				string query = buildQuery(requisites.FSRAR_ID, inn);
				string address = new AddressWrapper(settings.IP, settings.Port).GetAddress(type);
				string reply = new HttpSender(settings.Timeout).Send(new Uri(address), query);
				var answer = new AnswerParser().Parse(reply);

				MessageBox.Show(string.Format(@"Запрос отправлен. Идентификатор запроса: {0}. Справочник будет загружен после получения ответа от УТМ.", answer.Url), @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (Exception ex)
			{
				ShowFailure(@"отправки запроса", ex);
			}
		}
	}
}
