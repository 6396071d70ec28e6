/*
 * Manages warehouses in a grid: add, edit, mark as default, delete and export to Excel. Each
 * action calls StoreProvider, and then LoadStores rebinds the grid from fresh data and reselects a
 * store by id. The default store and stores that still hold remains cannot be deleted.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник складов.
	/// </summary>
	public class StoresWindow : Form
	{
		private DataGridView storesGrid;

		private void InitializeComponent()
		{
			storesGrid = HandbookHelper.CreateGrid(
				HandbookHelper.Column("StoreName", @"Название", 200),
				HandbookHelper.Column("Description", @"Описание", 250),
				new DataGridViewCheckBoxColumn { DataPropertyName = "IsDefault", HeaderText = @"Основной", Width = 80 });
			SuspendLayout();
			ClientSize = new Size(640, 320);
			Controls.Add(storesGrid);
			Controls.Add(HandbookHelper.CreateToolbar(
				HandbookHelper.CreateButton(@"Добавить", 110, addButton_Click),
				HandbookHelper.CreateButton(@"Изменить", 110, editButton_Click),
				HandbookHelper.CreateButton(@"Сделать основным", 130, defaultButton_Click),
				HandbookHelper.CreateButton(@"Удалить", 110, deleteButton_Click),
				HandbookHelper.CreateButton(@"Экспорт в Excel", 130, exportButton_Click)));
			Text = @"Склады";
			Load += StoresWindow_Load;
			ResumeLayout(false);
		}

		public StoresWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Загружает список складов и выбирает склад с ИД selectedId, если он есть.
		/// </summary>
		private void LoadStores(int selectedId)
		{
			try
			{
				// The result is turned into a list before binding, so the grid holds a fixed
				// snapshot until the next load.
				storesGrid.DataSource = new StoreProvider().GetAll().ToList();
				// SelectRow stops at the first match. When nothing matches, as with id 0 on load,
				// the current row is left as binding set it.
				HandbookHelper.SelectRow<Store>(storesGrid, x => x.StoreId == selectedId);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки складов", ex);
			}
		}

		private void StoresWindow_Load(object sender, EventArgs e)
		{
			LoadStores(0);
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			string name = string.Empty;
			string description = string.Empty;
			if (!HandbookHelper.AskNameAndDescription(@"Новый склад", ref name, ref description))
			{
				return;
			}

			HandbookHelper.Run(@"добавления склада", () => new StoreProvider().AddStore(name, description));
			// The new store's id is not returned, so the reload passes 0 and selects no particular
			// row.
			LoadStores(0);
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			var store = HandbookHelper.Selected<Store>(storesGrid);
			if (store == null)
			{
				return;
			}

			string name = store.StoreName;
			string description = store.Description;
			if (!HandbookHelper.AskNameAndDescription(@"Изменение склада", ref name, ref description))
			{
				return;
			}

			HandbookHelper.Run(@"изменения склада", () => new StoreProvider().EditStore(store.StoreId, name, description));
			LoadStores(store.StoreId);
		}

		private void defaultButton_Click(object sender, EventArgs e)
		{
			var store = HandbookHelper.Selected<Store>(storesGrid);
			if (store == null)
			{
				return;
			}

			// The reload refreshes the "Основной" check boxes, which change on more than one row
			// when the default moves.
			HandbookHelper.Run(@"смены основного склада", () => new StoreProvider().MarkAsDefault(store.StoreId));
			LoadStores(store.StoreId);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var store = HandbookHelper.Selected<Store>(storesGrid);
			if (store == null)
			{
				return;
			}

			try
			{
				// IsDefault comes from the object bound at the last load.
				if (store.IsDefault)
				{
					HandbookHelper.Warn(@"Основной склад удалить нельзя!");
					return;
				}

				var remainsProvider = new RemainsProvider();
				if (!remainsProvider.IsEmptyStore(store.StoreId))
				{
					HandbookHelper.Warn(@"На складе имеются остатки. Удаление невозможно!");
					return;
				}

				if (!HandbookHelper.Confirm(string.Format(@"Удалить склад ""{0}""?", store.StoreName)))
				{
					return;
				}

				// The store's remains records are cleared with the same provider before the store
				// itself is deleted.
				remainsProvider.ClearRemainsFromStore(store.StoreId);
				new StoreProvider().DeleteById(store.StoreId);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowFailure(@"удаления склада", ex);
			}

			// Runs after a delete or a failure only; the warnings and a refused confirmation
			// return before it.
			LoadStores(0);
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			HandbookHelper.Export(@"Stores.xls", file => ExportFacade.ExportStores(new StoreProvider().GetAll().ToList(), file));
		}
	}
}
