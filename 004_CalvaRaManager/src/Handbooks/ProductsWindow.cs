using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;
using CalvaRa.Logic.Building;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Parsing;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник алкогольной продукции ЕГАИС: список и запрос в УТМ по ИНН производителя или импортера.
	/// </summary>
	public class ProductsWindow : Form
	{
		private Panel topPanel;
		private Label innLabel;
		private TextBox innTextBox;
		private Button requestButton;
		private Button refreshButton;
		private DataGridView grid;

		/// <summary>
		/// Настройки подключения к УТМ
		/// </summary>
		private UTMSettings UTMSettings { get; set; }

		/// <summary>
		/// Реквизиты в ФСРАР
		/// </summary>
		private Requisites Requisites { get; set; }

		public ProductsWindow(UTMSettings settings, Requisites requisites)
		{
			UTMSettings = settings;
			Requisites = requisites;

			InitializeComponent();
			LoadProducts();
		}

		private void InitializeComponent()
		{
			topPanel = new Panel();
			innLabel = new Label();
			innTextBox = new TextBox();
			requestButton = new Button();
			refreshButton = new Button();
			grid = new DataGridView();
			topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)grid).BeginInit();
			SuspendLayout();
			// innLabel
			innLabel.AutoSize = true;
			innLabel.Location = new Point(8, 12);
			innLabel.Text = @"ИНН:";
			// innTextBox
			innTextBox.Location = new Point(45, 9);
			innTextBox.MaxLength = 12;
			innTextBox.Size = new Size(120, 20);
			// requestButton
			requestButton.Location = new Point(171, 7);
			requestButton.Size = new Size(90, 23);
			requestButton.Text = @"Запросить";
			requestButton.Click += requestButton_Click;
			// refreshButton
			refreshButton.Location = new Point(281, 7);
			refreshButton.Size = new Size(90, 23);
			refreshButton.Text = @"Обновить";
			refreshButton.Click += refreshButton_Click;
			// topPanel
			topPanel.Controls.AddRange(new Control[] { innLabel, innTextBox, requestButton, refreshButton });
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 38;
			// grid
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AutoGenerateColumns = false;
			grid.Columns.AddRange(new DataGridViewColumn[]
			                      	{
			                      		Column("Code", @"Код", 150),
			                      		Column("FullName", @"Наименование", 250),
			                      		Column("Capacity", @"Емкость", 70),
			                      		Column("Volume", @"Крепость", 70),
			                      		Column("TypeCode", @"Вид", 50),
			                      		Column("ProducerName", @"Производитель", 200),
			                      		Column("ImporterName", @"Импортер", 200)
			                      	});
			grid.Dock = DockStyle.Fill;
			grid.MultiSelect = false;
			grid.ReadOnly = true;
			grid.RowHeadersVisible = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// ProductsWindow
			ClientSize = new Size(800, 450);
			Controls.Add(grid);
			Controls.Add(topPanel);
			Text = @"Справочник алкогольной продукции";
			topPanel.ResumeLayout(false);
			topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)grid).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Создает колонку таблицы, привязанную к свойству
		/// </summary>
		private static DataGridViewTextBoxColumn Column(string property, string header, int width)
		{
			return new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = header, Width = width };
		}

		/// <summary>
		/// Загружает список продукции из базы
		/// </summary>
		private void LoadProducts()
		{
			try
			{
				grid.DataSource = new AlcoholProductProvider().GetProducts();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки справочника алкогольной продукции произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			LoadProducts();
		}

		/// <summary>
		/// Отправляет в УТМ запрос справочника алкогольной продукции по ИНН
		/// </summary>
		private void requestButton_Click(object sender, EventArgs e)
		{
			try
			{
				string inn = innTextBox.Text.Trim();

				if (inn.Length == 0 || !InputChecker.IsOnlyDigits(inn))
				{
					MessageBox.Show(@"Укажите ИНН производителя или импортера (только цифры)!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (Requisites == null || string.IsNullOrEmpty(Requisites.FSRAR_ID))
				{
					MessageBox.Show(@"Не задан идентификатор в ФСРАР! Укажите его в меню Настройки - Реквизиты в ФСРАР.", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				string query = new QueryAPBuilder(Requisites.FSRAR_ID, inn).Query;
				string address = new AddressWrapper(UTMSettings.IP, UTMSettings.Port).GetAddress(RequestType.AlcoholHandbook);
				string reply = new HttpSender(UTMSettings.Timeout).Send(new Uri(address), query);
				var answer = new AnswerParser().Parse(reply);

				MessageBox.Show(string.Format(@"Запрос отправлен. Идентификатор запроса: {0}. Справочник будет загружен после получения ответа от УТМ.", answer.Url), @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время отправки запроса произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
