using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Список контрольно-кассовой техники.
	/// </summary>
	public class CashRegistersWindow : Form
	{
		#region Designer

		private FlowLayoutPanel buttonsPanel;
		private Button addButton;
		private Button deleteButton;
		private DataGridView cashRegistersGrid;
		private DataGridViewTextBoxColumn nameColumn;
		private DataGridViewTextBoxColumn factoryNumberColumn;

		private void InitializeComponent()
		{
			buttonsPanel = new FlowLayoutPanel();
			addButton = new Button();
			deleteButton = new Button();
			cashRegistersGrid = new DataGridView();
			nameColumn = new DataGridViewTextBoxColumn();
			factoryNumberColumn = new DataGridViewTextBoxColumn();
			SuspendLayout();
			// buttonsPanel
			buttonsPanel.Controls.AddRange(new Control[] { addButton, deleteButton });
			buttonsPanel.Dock = DockStyle.Top;
			buttonsPanel.Height = 33;
			// addButton
			addButton.Size = new Size(110, 25);
			addButton.Text = @"Добавить";
			addButton.Click += addButton_Click;
			// deleteButton
			deleteButton.Size = new Size(110, 25);
			deleteButton.Text = @"Удалить";
			deleteButton.Click += deleteButton_Click;
			// cashRegistersGrid
			nameColumn.DataPropertyName = "Name";
			nameColumn.HeaderText = @"Модель ККТ";
			nameColumn.Width = 200;
			factoryNumberColumn.DataPropertyName = "FactoryNumber";
			factoryNumberColumn.HeaderText = @"Заводской номер";
			factoryNumberColumn.Width = 200;
			cashRegistersGrid.AutoGenerateColumns = false;
			cashRegistersGrid.Columns.AddRange(new DataGridViewColumn[] { nameColumn, factoryNumberColumn });
			cashRegistersGrid.Dock = DockStyle.Fill;
			cashRegistersGrid.ReadOnly = true;
			cashRegistersGrid.AllowUserToAddRows = false;
			cashRegistersGrid.AllowUserToDeleteRows = false;
			cashRegistersGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			cashRegistersGrid.MultiSelect = false;
			cashRegistersGrid.RowHeadersVisible = false;
			// CashRegistersWindow
			ClientSize = new Size(460, 320);
			Controls.Add(cashRegistersGrid);
			Controls.Add(buttonsPanel);
			Text = @"Список ККТ";
			Load += CashRegistersWindow_Load;
			ResumeLayout(false);
		}

		#endregion

		public CashRegistersWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Загружает список ККТ.
		/// </summary>
		private void LoadCashRegisters()
		{
			try
			{
				cashRegistersGrid.DataSource = new CashRegisterProvider().GetAll().ToList();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки списка ККТ произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void CashRegistersWindow_Load(object sender, EventArgs e)
		{
			LoadCashRegisters();
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			var types = (CashRegisterType[]) Enum.GetValues(typeof(CashRegisterType));

			using (var dialog = new InputDialog(@"Новая ККТ"))
			{
				var typeBox = dialog.AddCombo(@"Модель ККТ:", types.Select(x => x.GetTypeDescription()), null);
				var numberBox = dialog.AddText(@"Заводской номер:", string.Empty);

				while (dialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						var number = numberBox.Text.Trim();
						if (number.Length == 0 || !InputChecker.IsOnlyDigits(number))
						{
							MessageBox.Show(@"Заводской номер должен состоять только из цифр!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							continue;
						}

						new CashRegisterProvider().SaveOrUpdate(new CashRegister
						                                        	{
						                                        		Type = types[typeBox.SelectedIndex],
						                                        		FactoryNumber = number
						                                        	});
						break;
					}
					catch (CalvaRaException ex)
					{
						MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					catch (Exception ex)
					{
						MessageBox.Show(string.Format(@"Во время добавления ККТ произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}

			LoadCashRegisters();
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var cashRegister = cashRegistersGrid.CurrentRow == null ? null : cashRegistersGrid.CurrentRow.DataBoundItem as CashRegister;
			if (cashRegister == null)
			{
				return;
			}

			try
			{
				if (new CheckProvider().ExistsCashregister(cashRegister.FactoryNumber))
				{
					MessageBox.Show(@"По данной ККТ имеются кассовые чеки. Удаление невозможно!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (MessageBox.Show(string.Format(@"Удалить ККТ с заводским номером {0}?", cashRegister.FactoryNumber), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				new CashRegisterProvider().DeleteById(cashRegister.Id);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время удаления ККТ произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			LoadCashRegisters();
		}
	}
}
