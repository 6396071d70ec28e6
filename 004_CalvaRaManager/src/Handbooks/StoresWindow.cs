using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник складов.
	/// </summary>
	public class StoresWindow : Form
	{
		#region Designer

		private FlowLayoutPanel buttonsPanel;
		private Button addButton;
		private Button editButton;
		private Button defaultButton;
		private Button deleteButton;
		private Button exportButton;
		private DataGridView storesGrid;
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewTextBoxColumn descriptionColumn;
		private DataGridViewCheckBoxColumn defaultColumn;

		private void InitializeComponent()
		{
			buttonsPanel = new FlowLayoutPanel();
			addButton = new Button();
			editButton = new Button();
			defaultButton = new Button();
			deleteButton = new Button();
			exportButton = new Button();
			storesGrid = new DataGridView();
			nameColumn = new DataGridViewTextBoxColumn();
			descriptionColumn = new DataGridViewTextBoxColumn();
			defaultColumn = new DataGridViewCheckBoxColumn();
			SuspendLayout();
			// buttonsPanel
			buttonsPanel.Controls.AddRange(new Control[] { addButton, editButton, defaultButton, deleteButton, exportButton });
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
			// defaultButton
			defaultButton.Size = new Size(130, 25);
			defaultButton.Text = @"Сделать основным";
			defaultButton.Click += defaultButton_Click;
			// deleteButton
			deleteButton.Size = new Size(110, 25);
			deleteButton.Text = @"Удалить";
			deleteButton.Click += deleteButton_Click;
			// exportButton
			exportButton.Size = new Size(130, 25);
			exportButton.Text = @"Экспорт в Excel";
			exportButton.Click += exportButton_Click;
			// storesGrid
			nameColumn.DataPropertyName = "StoreName";
			nameColumn.HeaderText = @"Название";
			nameColumn.Width = 200;
			descriptionColumn.DataPropertyName = "Description";
			descriptionColumn.HeaderText = @"Описание";
			descriptionColumn.Width = 250;
			defaultColumn.DataPropertyName = "IsDefault";
			defaultColumn.HeaderText = @"Основной";
			defaultColumn.Width = 80;
			storesGrid.AutoGenerateColumns = false;
			storesGrid.Columns.AddRange(new DataGridViewColumn[] { nameColumn, descriptionColumn, defaultColumn });
			storesGrid.Dock = DockStyle.Fill;
			storesGrid.ReadOnly = true;
			storesGrid.AllowUserToAddRows = false;
			storesGrid.AllowUserToDeleteRows = false;
			storesGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			storesGrid.MultiSelect = false;
			storesGrid.RowHeadersVisible = false;
			// StoresWindow
			ClientSize = new Size(640, 320);
			Controls.Add(storesGrid);
			Controls.Add(buttonsPanel);
			Text = @"Склады";
			Load += StoresWindow_Load;
			ResumeLayout(false);
		}

		#endregion

		public StoresWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Выбранный склад или null.
		/// </summary>
		private Store SelectedStore
		{
			get
			{
				return storesGrid.CurrentRow == null ? null : storesGrid.CurrentRow.DataBoundItem as Store;
			}
		}

		/// <summary>
		/// Загружает список складов и выбирает склад с ИД selectedId, если он есть.
		/// </summary>
		private void LoadStores(int selectedId)
		{
			try
			{
				storesGrid.DataSource = new StoreProvider().GetAll().ToList();

				foreach (DataGridViewRow row in storesGrid.Rows)
				{
					if (((Store) row.DataBoundItem).StoreId == selectedId)
					{
						storesGrid.CurrentCell = row.Cells[0];
						break;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки складов произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Запрашивает название и описание склада; false, если пользователь отказался.
		/// </summary>
		private static bool AskStore(string caption, ref string name, ref string description)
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

		private void StoresWindow_Load(object sender, EventArgs e)
		{
			LoadStores(0);
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			string name = string.Empty;
			string description = string.Empty;
			if (!AskStore(@"Новый склад", ref name, ref description))
			{
				return;
			}

			try
			{
				new StoreProvider().AddStore(name, description);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время добавления склада произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadStores(0);
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			var store = SelectedStore;
			if (store == null)
			{
				return;
			}

			string name = store.StoreName;
			string description = store.Description;
			if (!AskStore(@"Изменение склада", ref name, ref description))
			{
				return;
			}

			try
			{
				new StoreProvider().EditStore(store.StoreId, name, description);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время изменения склада произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadStores(store.StoreId);
		}

		private void defaultButton_Click(object sender, EventArgs e)
		{
			var store = SelectedStore;
			if (store == null)
			{
				return;
			}

			try
			{
				new StoreProvider().MarkAsDefault(store.StoreId);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время смены основного склада произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadStores(store.StoreId);
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var store = SelectedStore;
			if (store == null)
			{
				return;
			}

			try
			{
				if (store.IsDefault)
				{
					MessageBox.Show(@"Основной склад удалить нельзя!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				var remainsProvider = new RemainsProvider();
				if (!remainsProvider.IsEmptyStore(store.StoreId))
				{
					MessageBox.Show(@"На складе имеются остатки. Удаление невозможно!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (MessageBox.Show(string.Format(@"Удалить склад ""{0}""?", store.StoreName), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				remainsProvider.ClearRemainsFromStore(store.StoreId);
				new StoreProvider().DeleteById(store.StoreId);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время удаления склада произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadStores(0);
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.xls) | *.xls";
				dialog.FileName = @"Stores.xls";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					ExportFacade.ExportStores(new StoreProvider().GetAll().ToList(), dialog.FileName);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
