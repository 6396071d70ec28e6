using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Providers;
using CalvaRa.Helper.Settings;
using CalvaRa.Logic.Building;
using CalvaRa.Logic.Helpers;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник алкогольной продукции ЕГАИС: список и запрос в УТМ по ИНН производителя или импортера.
	/// </summary>
	public class ProductsWindow : Form
	{
		private TextBox innTextBox;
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
			innTextBox = new TextBox();
			var topPanel = HandbookHelper.CreateRequestPanel(innTextBox, requestButton_Click, refreshButton_Click);
			grid = HandbookHelper.CreateGrid(
				HandbookHelper.Column("Code", @"Код", 150),
				HandbookHelper.Column("FullName", @"Наименование", 250),
				HandbookHelper.Column("Capacity", @"Емкость", 70),
				HandbookHelper.Column("Volume", @"Крепость", 70),
				HandbookHelper.Column("TypeCode", @"Вид", 50),
				HandbookHelper.Column("ProducerName", @"Производитель", 200),
				HandbookHelper.Column("ImporterName", @"Импортер", 200));
			SuspendLayout();
			ClientSize = new Size(800, 450);
			Controls.Add(grid);
			Controls.Add(topPanel);
			Text = @"Справочник алкогольной продукции";
			ResumeLayout(false);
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
				HandbookHelper.ShowError(@"загрузки справочника алкогольной продукции", ex);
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
			HandbookHelper.RequestHandbook(UTMSettings, Requisites, innTextBox.Text, @"Укажите ИНН производителя или импортера (только цифры)!",
			                               RequestType.AlcoholHandbook, (fsrarId, inn) => new QueryAPBuilder(fsrarId, inn).Query);
		}
	}
}
