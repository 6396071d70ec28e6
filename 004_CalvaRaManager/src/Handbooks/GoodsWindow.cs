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
		#region Designer

		private FlowLayoutPanel buttonsPanel;
		private Button addButton;
		private Button editButton;
		private Button deleteButton;
		private Button exportButton;
		private DataGridView goodsGrid;
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewTextBoxColumn codeColumn;
		private DataGridViewTextBoxColumn barcodeColumn;
		private DataGridViewTextBoxColumn vendorcodeColumn;
		private DataGridViewTextBoxColumn groupColumn;
		private DataGridViewTextBoxColumn priceColumn;
		private DataGridViewTextBoxColumn taxColumn;
		private DataGridViewTextBoxColumn unitColumn;
		private DataGridViewTextBoxColumn countColumn;
		private Panel remainsPanel;
		private DataGridView remainsGrid;
		private DataGridViewTextBoxColumn storeColumn;
		private DataGridViewTextBoxColumn remainsCountColumn;
		private Panel stockPanel;
		private Label storeLabel;
		private ComboBox storeComboBox;
		private Label targetLabel;
		private ComboBox targetComboBox;
		private Label countLabel;
		private TextBox countTextBox;
		private Button addCountButton;
		private Button setCountButton;
		private Button barterButton;

		private void InitializeComponent()
		{
			buttonsPanel = new FlowLayoutPanel();
			addButton = new Button();
			editButton = new Button();
			deleteButton = new Button();
			exportButton = new Button();
			goodsGrid = new DataGridView();
			nameColumn = new DataGridViewTextBoxColumn();
			codeColumn = new DataGridViewTextBoxColumn();
			barcodeColumn = new DataGridViewTextBoxColumn();
			vendorcodeColumn = new DataGridViewTextBoxColumn();
			groupColumn = new DataGridViewTextBoxColumn();
			priceColumn = new DataGridViewTextBoxColumn();
			taxColumn = new DataGridViewTextBoxColumn();
			unitColumn = new DataGridViewTextBoxColumn();
			countColumn = new DataGridViewTextBoxColumn();
			remainsPanel = new Panel();
			remainsGrid = new DataGridView();
			storeColumn = new DataGridViewTextBoxColumn();
			remainsCountColumn = new DataGridViewTextBoxColumn();
			stockPanel = new Panel();
			storeLabel = new Label();
			storeComboBox = new ComboBox();
			targetLabel = new Label();
			targetComboBox = new ComboBox();
			countLabel = new Label();
			countTextBox = new TextBox();
			addCountButton = new Button();
			setCountButton = new Button();
			barterButton = new Button();
			SuspendLayout();
			// buttonsPanel
			buttonsPanel.Controls.AddRange(new Control[] { addButton, editButton, deleteButton, exportButton });
			buttonsPanel.Dock = DockStyle.Top;
			buttonsPanel.Height = 33;
			// addButton
			addButton.Size = new Size(110, 25);
			addButton.Text = @"Добавить";
			addButton.Click += addButton_Click;
			// editButton
			editButton.Size = new Size(110, 25);
			editButton.Text = @"Изменить";
			editButton.Click += editButton_Click;
			// deleteButton
			deleteButton.Size = new Size(110, 25);
			deleteButton.Text = @"Удалить";
			deleteButton.Click += deleteButton_Click;
			// exportButton
			exportButton.Size = new Size(130, 25);
			exportButton.Text = @"Экспорт в Excel";
			exportButton.Click += exportButton_Click;
			// goodsGrid
			nameColumn.DataPropertyName = "GoodsName";
			nameColumn.HeaderText = @"Название";
			nameColumn.Width = 160;
			codeColumn.DataPropertyName = "Code";
			codeColumn.HeaderText = @"Код";
			codeColumn.Width = 70;
			barcodeColumn.DataPropertyName = "Barcode";
			barcodeColumn.HeaderText = @"Штрих-код";
			barcodeColumn.Width = 100;
			vendorcodeColumn.DataPropertyName = "Vendorcode";
			vendorcodeColumn.HeaderText = @"Артикул";
			vendorcodeColumn.Width = 80;
			groupColumn.DataPropertyName = "GroupId";
			groupColumn.HeaderText = @"Группа";
			groupColumn.Width = 110;
			priceColumn.DataPropertyName = "Price";
			priceColumn.HeaderText = @"Цена";
			priceColumn.DefaultCellStyle.Format = "N2";
			priceColumn.Width = 70;
			taxColumn.DataPropertyName = "TaxName";
			taxColumn.HeaderText = @"Налог";
			taxColumn.Width = 80;
			unitColumn.DataPropertyName = "Unit";
			unitColumn.HeaderText = @"Ед. изм.";
			unitColumn.Width = 50;
			countColumn.DataPropertyName = "Count";
			countColumn.HeaderText = @"Остаток";
			countColumn.Width = 70;
			goodsGrid.AutoGenerateColumns = false;
			goodsGrid.Columns.AddRange(new DataGridViewColumn[]
			                           	{
			                           		nameColumn, codeColumn, barcodeColumn, vendorcodeColumn, groupColumn, priceColumn,
			                           		taxColumn, unitColumn, countColumn
			                           	});
			goodsGrid.Dock = DockStyle.Fill;
			goodsGrid.ReadOnly = true;
			goodsGrid.AllowUserToAddRows = false;
			goodsGrid.AllowUserToDeleteRows = false;
			goodsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			goodsGrid.MultiSelect = false;
			goodsGrid.RowHeadersVisible = false;
			goodsGrid.CellFormatting += goodsGrid_CellFormatting;
			goodsGrid.SelectionChanged += goodsGrid_SelectionChanged;
			// remainsGrid
			storeColumn.DataPropertyName = "StoreName";
			storeColumn.HeaderText = @"Склад";
			storeColumn.Width = 250;
			remainsCountColumn.DataPropertyName = "Count";
			remainsCountColumn.HeaderText = @"Количество";
			remainsGrid.AutoGenerateColumns = false;
			remainsGrid.Columns.AddRange(new DataGridViewColumn[] { storeColumn, remainsCountColumn });
			remainsGrid.Dock = DockStyle.Fill;
			remainsGrid.ReadOnly = true;
			remainsGrid.AllowUserToAddRows = false;
			remainsGrid.AllowUserToDeleteRows = false;
			remainsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			remainsGrid.MultiSelect = false;
			remainsGrid.RowHeadersVisible = false;
			// stockPanel
			storeLabel.AutoSize = true;
			storeLabel.Location = new Point(8, 9);
			storeLabel.Text = @"Склад:";
			storeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			storeComboBox.Location = new Point(100, 6);
			storeComboBox.Size = new Size(200, 21);
			targetLabel.AutoSize = true;
			targetLabel.Location = new Point(8, 37);
			targetLabel.Text = @"На склад:";
			targetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			targetComboBox.Location = new Point(100, 34);
			targetComboBox.Size = new Size(200, 21);
			countLabel.AutoSize = true;
			countLabel.Location = new Point(8, 65);
			countLabel.Text = @"Количество:";
			countTextBox.Location = new Point(100, 62);
			countTextBox.Size = new Size(200, 21);
			addCountButton.Location = new Point(8, 92);
			addCountButton.Size = new Size(92, 25);
			addCountButton.Text = @"Добавить";
			addCountButton.Click += addCountButton_Click;
			setCountButton.Location = new Point(104, 92);
			setCountButton.Size = new Size(92, 25);
			setCountButton.Text = @"Установить";
			setCountButton.Click += setCountButton_Click;
			barterButton.Location = new Point(200, 92);
			barterButton.Size = new Size(100, 25);
			barterButton.Text = @"Переместить";
			barterButton.Click += barterButton_Click;
			stockPanel.Controls.AddRange(new Control[]
			                             	{
			                             		storeLabel, storeComboBox, targetLabel, targetComboBox, countLabel, countTextBox,
			                             		addCountButton, setCountButton, barterButton
			                             	});
			stockPanel.Dock = DockStyle.Right;
			stockPanel.Width = 310;
			// remainsPanel
			remainsPanel.Controls.Add(remainsGrid);
			remainsPanel.Controls.Add(stockPanel);
			remainsPanel.Dock = DockStyle.Bottom;
			remainsPanel.Height = 124;
			// GoodsWindow
			ClientSize = new Size(800, 330);
			Controls.Add(goodsGrid);
			Controls.Add(remainsPanel);
			Controls.Add(buttonsPanel);
			Text = @"Товары";
			Load += GoodsWindow_Load;
			ResumeLayout(false);
		}

		#endregion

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
				return goodsGrid.CurrentRow == null ? null : goodsGrid.CurrentRow.DataBoundItem as Goods;
			}
		}

		/// <summary>
		/// Загружает список товаров и выбирает товар с ИД selectedId, если он есть.
		/// </summary>
		private void LoadGoods(int selectedId)
		{
			try
			{
				groupNames = new GroupProvider().GetAll().ToDictionary(x => x.GroupId, x => x.GroupName);
				goodsGrid.DataSource = new GoodsProvider().GetGoods();

				foreach (DataGridViewRow row in goodsGrid.Rows)
				{
					if (((Goods) row.DataBoundItem).GoodsId == selectedId)
					{
						goodsGrid.CurrentCell = row.Cells[0];
						break;
					}
				}

				LoadRemains();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки товаров произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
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
				remainsGrid.DataSource = goods == null ? null : RemainsFacade.GetRemains(goods.GoodsId);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки остатков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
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
				groupBox.SelectedIndex = Math.Max(0, groups.FindIndex(x => x.GroupId == goods.GroupId));
				var priceBox = dialog.AddText(@"Цена:", goods.GoodsId == 0 ? string.Empty : goods.Price.ToString());
				var taxBox = dialog.AddCombo(@"Налог:", taxes.Select(x => x.GetTypeDescription()), null);
				taxBox.SelectedIndex = Math.Max(0, Array.IndexOf(taxes, goods.Tax));
				var unitBox = dialog.AddText(@"Ед. измерения:", goods.Unit);

				while (dialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						goods.GoodsName = nameBox.Text.Trim();
						goods.Code = NullIfEmpty(codeBox.Text);
						goods.Barcode = NullIfEmpty(barcodeBox.Text);
						goods.Vendorcode = NullIfEmpty(vendorcodeBox.Text);
						goods.GroupId = ((Group) groupBox.SelectedItem).GroupId;
						goods.Price = DecimalParser.Parse(priceBox.Text);
						goods.Tax = taxes[taxBox.SelectedIndex];
						goods.Unit = NullIfEmpty(unitBox.Text);

						new GoodsProvider().SaveOrUpdate(goods);
						break;
					}
					catch (CalvaRaException ex)
					{
						MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					catch (Exception ex)
					{
						MessageBox.Show(string.Format(@"Во время сохранения товара произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}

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
			var store = storeComboBox.SelectedItem as Store;
			if (goods == null || store == null)
			{
				return;
			}

			try
			{
				change(goods.GoodsId, store.StoreId, (double) DecimalParser.Parse(countTextBox.Text));
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время изменения остатков произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadGoods(goods.GoodsId);
		}

		private void GoodsWindow_Load(object sender, EventArgs e)
		{
			try
			{
				var stores = new StoreProvider().GetAll().ToArray();
				storeComboBox.Items.AddRange(stores);
				targetComboBox.Items.AddRange(stores);
				if (stores.Length != 0)
				{
					storeComboBox.SelectedIndex = targetComboBox.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки складов произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadGoods(0);
		}

		private void goodsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			string name;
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
				var goods = new GoodsProvider().GetById(selected.GoodsId);
				EditGoods(goods, @"Изменение товара");
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки товара произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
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
				if (!new RemainsProvider().IsZeroRemains(goods.GoodsId))
				{
					MessageBox.Show(@"Товар имеется на складах. Удаление невозможно!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (MessageBox.Show(string.Format(@"Удалить товар ""{0}""?", goods.GoodsName), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				new GoodsProvider().MarkAsDeleted(goods.GoodsId);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время удаления товара произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadGoods(0);
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.xls) | *.xls";
				dialog.FileName = @"Goods.xls";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					ExportFacade.ExportGoods(new GoodsProvider().GetGoods(), dialog.FileName);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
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
			ChangeRemains((goodsId, storeId, count) => new RemainsProvider().Barter(goodsId, storeId, ((Store) targetComboBox.SelectedItem).StoreId, count));
		}
	}
}
