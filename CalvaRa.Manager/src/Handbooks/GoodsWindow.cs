/*
 * Shows goods in the upper grid and the selected item's stock per store below it. Buttons add,
 * edit, delete and export goods, and others add to, set or move stock. Every change ends in
 * LoadGoods, which rebuilds the group names, rebinds the goods grid, reselects an item by ID and
 * reloads the stock grid. A selection change also reloads the stock. The store combos are filled
 * on Load, before the first LoadGoods. The group column holds IDs, and CellFormatting shows them
 * as names from groupNames.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник товаров с остатками по складам.
	/// </summary>
	public class GoodsWindow : Form
	{
		private DataGridView goodsGrid;
		/// <summary>
		/// Kept so that CellFormatting can recognise the group column by its index.
		/// </summary>
		private DataGridViewTextBoxColumn groupColumn;
		private DataGridView remainsGrid;
		private ComboBox storeComboBox;
		/// <summary>
		/// The destination store, which only the move button reads.
		/// </summary>
		private ComboBox targetComboBox;
		/// <summary>
		/// The quantity for all three stock buttons; DecimalParser reads it, so either a comma or a
		/// dot works.
		/// </summary>
		private TextBox countTextBox;

		private void InitializeComponent()
		{
			var priceColumn = HandbookHelper.Column("Price", @"Цена", 70);
			priceColumn.DefaultCellStyle.Format = "N2";
			groupColumn = HandbookHelper.Column("GroupId", @"Группа", 110);
			goodsGrid = HandbookHelper.CreateGrid(
				HandbookHelper.Column("GoodsName", @"Название", 160),
				HandbookHelper.Column("Code", @"Код", 70),
				HandbookHelper.Column("Barcode", @"Штрих-код", 100),
				HandbookHelper.Column("Vendorcode", @"Артикул", 80),
				groupColumn,
				priceColumn,
				HandbookHelper.Column("TaxName", @"Налог", 80),
				HandbookHelper.Column("Unit", @"Ед. изм.", 50),
				HandbookHelper.Column("Count", @"Остаток", 70));
			goodsGrid.CellFormatting += goodsGrid_CellFormatting;
			goodsGrid.SelectionChanged += goodsGrid_SelectionChanged;
			remainsGrid = HandbookHelper.CreateGrid(
				HandbookHelper.Column("StoreName", @"Склад", 250),
				HandbookHelper.Column("Count", @"Количество", 100));
			storeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 6), Size = new Size(200, 21) };
			targetComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 34), Size = new Size(200, 21) };
			countTextBox = new TextBox { Location = new Point(100, 62), Size = new Size(200, 21) };
			var addCountButton = new Button { Location = new Point(8, 92), Size = new Size(92, 25), Text = @"Добавить" };
			addCountButton.Click += addCountButton_Click;
			var setCountButton = new Button { Location = new Point(104, 92), Size = new Size(92, 25), Text = @"Установить" };
			setCountButton.Click += setCountButton_Click;
			var barterButton = new Button { Location = new Point(200, 92), Size = new Size(100, 25), Text = @"Переместить" };
			barterButton.Click += barterButton_Click;
			var stockPanel = new Panel { Dock = DockStyle.Right, Width = 310 };
			stockPanel.Controls.AddRange(new Control[]
			                             	{
			                             		new Label { AutoSize = true, Location = new Point(8, 9), Text = @"Склад:" }, storeComboBox,
			                             		new Label { AutoSize = true, Location = new Point(8, 37), Text = @"На склад:" }, targetComboBox,
			                             		new Label { AutoSize = true, Location = new Point(8, 65), Text = @"Количество:" }, countTextBox,
			                             		addCountButton, setCountButton, barterButton
			                             	});
			var remainsPanel = new Panel { Dock = DockStyle.Bottom, Height = 124 };
			remainsPanel.Controls.Add(remainsGrid);
			remainsPanel.Controls.Add(stockPanel);
			SuspendLayout();
			ClientSize = new Size(800, 330);
			Controls.Add(goodsGrid);
			Controls.Add(remainsPanel);
			Controls.Add(HandbookHelper.CreateToolbar(
				HandbookHelper.CreateButton(@"Добавить", 110, addButton_Click),
				HandbookHelper.CreateButton(@"Изменить", 110, editButton_Click),
				HandbookHelper.CreateButton(@"Удалить", 110, deleteButton_Click),
				HandbookHelper.CreateButton(@"Экспорт в Excel", 130, exportButton_Click)));
			Text = @"Товары";
			Load += GoodsWindow_Load;
			ResumeLayout(false);
		}

		/// <summary>
		/// Названия групп по их ИД для колонки "Группа".
		/// </summary>
		private Dictionary<int, string> groupNames = new Dictionary<int, string>();

		public GoodsWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Выбранный товар или null.
		/// </summary>
		private Goods SelectedGoods
		{
			get
			{
				return HandbookHelper.Selected<Goods>(goodsGrid);
			}
		}

		/// <summary>
		/// Загружает список товаров и выбирает товар с ИД selectedId, если он есть.
		/// </summary>
		private void LoadGoods(int selectedId)
		{
			try
			{
				// Rebuilt before rebinding, so the group column is formatted with the current
				// names.
				groupNames = new GroupProvider().GetAll().ToDictionary(x => x.GroupId, x => x.GroupName);
				goodsGrid.DataSource = new GoodsProvider().GetGoods();

				// Restores the selection by ID, and LoadRemains then follows whichever row is
				// selected.
				HandbookHelper.SelectRow<Goods>(goodsGrid, x => x.GoodsId == selectedId);
				LoadRemains();
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки товаров", ex);
			}
		}

		/// <summary>
		/// Показывает остатки выбранного товара по складам.
		/// </summary>
		private void LoadRemains()
		{
			try
			{
				var goods = SelectedGoods;
				// With no selection the stock grid is cleared.
				remainsGrid.DataSource = goods == null ? null : RemainsFacade.GetRemains(goods.GoodsId);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки остатков", ex);
			}
		}

		/// <summary>
		/// Открывает диалог товара и сохраняет его; при отказе диалог открывается снова с введёнными данными.
		/// </summary>
		private void EditGoods(Goods goods, string caption)
		{
			var groups = new GroupProvider().GetAll().ToList();
			var taxes = (TaxType[]) Enum.GetValues(typeof(TaxType));

			using (var dialog = new InputDialog(caption))
			{
				var nameBox = dialog.AddText(@"Название:", goods.GoodsName);
				var codeBox = dialog.AddText(@"Код:", goods.Code);
				var barcodeBox = dialog.AddText(@"Штрих-код:", goods.Barcode);
				var vendorcodeBox = dialog.AddText(@"Артикул:", goods.Vendorcode);
				var groupBox = dialog.AddCombo(@"Группа:", groups, "GroupName");
				// FindIndex gives -1 for a group that is not in the list, and Max turns that into
				// the first group.
				groupBox.SelectedIndex = Math.Max(0, groups.FindIndex(x => x.GroupId == goods.GroupId));
				// GoodsId 0 is treated as a new item, so the price box starts empty instead of
				// showing the default price.
				var priceBox = dialog.AddText(@"Цена:", goods.GoodsId == 0 ? string.Empty : goods.Price.ToString());
				var taxBox = dialog.AddCombo(@"Налог:", taxes.Select(x => x.GetTypeDescription()), null);
				// A Tax that matches no member, such as 0, gives -1 and therefore index 0, which
				// is Vat18.
				taxBox.SelectedIndex = Math.Max(0, Array.IndexOf(taxes, goods.Tax));
				var unitBox = dialog.AddText(@"Ед. измерения:", goods.Unit);

				while (dialog.ShowDialog() == DialogResult.OK)
				{
					// The fields are copied onto goods before saving, so after a failed attempt
					// the object already holds the entered values.
					if (HandbookHelper.Run(@"сохранения товара", () =>
					{
						goods.GoodsName = nameBox.Text.Trim();
						goods.Code = NullIfEmpty(codeBox.Text);
						goods.Barcode = NullIfEmpty(barcodeBox.Text);
						goods.Vendorcode = NullIfEmpty(vendorcodeBox.Text);
						goods.GroupId = ((Group) groupBox.SelectedItem).GroupId;
						// "12,50" and "12.50" both give 12.50; empty text throws.
						goods.Price = DecimalParser.Parse(priceBox.Text);
						goods.Tax = taxes[taxBox.SelectedIndex];
						goods.Unit = NullIfEmpty(unitBox.Text);
						new GoodsProvider().SaveOrUpdate(goods);
					}))
					{
						break;
					}
				}
			}

			// Runs after a save or a cancel and reselects this item by its GoodsId.
			LoadGoods(goods.GoodsId);
		}

		/// <summary>
		/// Обрезает пробелы; пустой текст даёт null.
		/// </summary>
		private static string NullIfEmpty(string text)
		{
			text = text.Trim();
			return text.Length == 0 ? null : text;
		}

		/// <summary>
		/// Выполняет операцию над остатком выбранного товара на выбранном складе с введённым количеством.
		/// </summary>
		private void ChangeRemains(Action<int, int, double> change)
		{
			var goods = SelectedGoods;
			// Yields null when nothing is selected, for example when no stores were loaded.
			var store = storeComboBox.SelectedItem as Store;
			if (goods == null || store == null)
			{
				return;
			}

			// The count is parsed as a decimal and cast to double, so "2,5" becomes 2.5. The
			// reload below runs whatever the outcome.
			HandbookHelper.Run(@"изменения остатков", () => change(goods.GoodsId, store.StoreId, (double) DecimalParser.Parse(countTextBox.Text)));
			LoadGoods(goods.GoodsId);
		}

		private void GoodsWindow_Load(object sender, EventArgs e)
		{
			try
			{
				var stores = new StoreProvider().GetAll().ToArray();
				storeComboBox.Items.AddRange(stores);
				targetComboBox.Items.AddRange(stores);
				// Setting index 0 on an empty combo would throw, hence the check.
				if (stores.Length != 0)
				{
					storeComboBox.SelectedIndex = targetComboBox.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки складов", ex);
			}

			// The goods are loaded even when the stores failed to load.
			LoadGoods(0);
		}

		private void goodsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			string name;
			// Only an int value with a known group is replaced; any other value keeps the default
			// formatting.
			if (e.ColumnIndex == groupColumn.Index && e.Value is int && groupNames.TryGetValue((int) e.Value, out name))
			{
				e.Value = name;
				e.FormattingApplied = true;
			}
		}

		private void goodsGrid_SelectionChanged(object sender, EventArgs e)
		{
			LoadRemains();
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			EditGoods(new Goods(), @"Новый товар");
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			var selected = SelectedGoods;
			if (selected == null)
			{
				return;
			}

			try
			{
				// A fresh copy is fetched by ID, so the edits do not touch the row bound to the
				// grid until the reload.
				var goods = new GoodsProvider().GetById(selected.GoodsId);
				EditGoods(goods, @"Изменение товара");
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки товара", ex);
			}
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var goods = SelectedGoods;
			if (goods == null)
			{
				return;
			}

			try
			{
				// Goods that still have stock on any store are refused.
				if (!new RemainsProvider().IsZeroRemains(goods.GoodsId))
				{
					HandbookHelper.Warn(@"Товар имеется на складах. Удаление невозможно!");
					return;
				}

				if (!HandbookHelper.Confirm(string.Format(@"Удалить товар ""{0}""?", goods.GoodsName)))
				{
					return;
				}

				new GoodsProvider().MarkAsDeleted(goods.GoodsId);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowFailure(@"удаления товара", ex);
			}

			LoadGoods(0);
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			// Exports a freshly loaded goods list, not the rows shown in the grid.
			HandbookHelper.Export(@"Goods.xls", file => ExportFacade.ExportGoods(new GoodsProvider().GetGoods(), file));
		}

		private void addCountButton_Click(object sender, EventArgs e)
		{
			ChangeRemains((goodsId, storeId, count) => new RemainsProvider().AddCount(goodsId, storeId, count));
		}

		private void setCountButton_Click(object sender, EventArgs e)
		{
			ChangeRemains((goodsId, storeId, count) => new RemainsProvider().SetCount(goodsId, storeId, count));
		}

		private void barterButton_Click(object sender, EventArgs e)
		{
			// storeId is the source store; the destination is read from targetComboBox when the
			// action runs.
			ChangeRemains((goodsId, storeId, count) => new RemainsProvider().Barter(goodsId, storeId, ((Store) targetComboBox.SelectedItem).StoreId, count));
		}
	}
}
