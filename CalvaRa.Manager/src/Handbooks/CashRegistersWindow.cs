/*
 * Lists cash registers in a grid and lets the user add or delete one; after each change the whole
 * list is reloaded from CashRegisterProvider. Loading starts on the form's Load event, not in the
 * constructor. Adding repeats the dialog until the input passes the check and the save succeeds,
 * or until the user cancels. Deletion is refused while CheckProvider reports receipts for the
 * register's factory number.
 */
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
		private DataGridView cashRegistersGrid;

		private void InitializeComponent()
		{
			cashRegistersGrid = HandbookHelper.CreateGrid(
				HandbookHelper.Column("Name", @"Модель ККТ", 200),
				HandbookHelper.Column("FactoryNumber", @"Заводской номер", 200));
			SuspendLayout();
			ClientSize = new Size(460, 320);
			Controls.Add(cashRegistersGrid);
			Controls.Add(HandbookHelper.CreateToolbar(
				HandbookHelper.CreateButton(@"Добавить", 110, addButton_Click),
				HandbookHelper.CreateButton(@"Удалить", 110, deleteButton_Click)));
			Text = @"Список ККТ";
			Load += CashRegistersWindow_Load;
			ResumeLayout(false);
		}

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
				HandbookHelper.ShowError(@"загрузки списка ККТ", ex);
			}
		}

		private void CashRegistersWindow_Load(object sender, EventArgs e)
		{
			LoadCashRegisters();
		}

		private void addButton_Click(object sender, EventArgs e)
		{
			// The combo's items come from this array in the same order, so SelectedIndex picks the
			// enum value; index 1 gives Autonomous.
			var types = (CashRegisterType[]) Enum.GetValues(typeof(CashRegisterType));

			using (var dialog = new InputDialog(@"Новая ККТ"))
			{
				var typeBox = dialog.AddCombo(@"Модель ККТ:", types.Select(x => x.GetTypeDescription()), null);
				var numberBox = dialog.AddText(@"Заводской номер:", string.Empty);

				// Cancel ends the loop; a rejected number or a failed save shows the same dialog
				// again with its current input.
				while (dialog.ShowDialog() == DialogResult.OK)
				{
					var number = numberBox.Text.Trim();
					if (number.Length == 0 || !InputChecker.IsOnlyDigits(number))
					{
						HandbookHelper.Warn(@"Заводской номер должен состоять только из цифр!");
						continue;
					}

					// Run's result acts as the success flag, and only true ends the loop.
					if (HandbookHelper.Run(@"добавления ККТ", () => new CashRegisterProvider().SaveOrUpdate(
						new CashRegister { Type = types[typeBox.SelectedIndex], FactoryNumber = number })))
					{
						break;
					}
				}
			}

			// The list is reloaded whether the user saved or cancelled.
			LoadCashRegisters();
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			var cashRegister = HandbookHelper.Selected<CashRegister>(cashRegistersGrid);
			if (cashRegister == null)
			{
				return;
			}

			try
			{
				// The receipt check comes before the confirmation, so no question is asked about a
				// register that cannot be removed.
				if (new CheckProvider().ExistsCashregister(cashRegister.FactoryNumber))
				{
					HandbookHelper.Warn(@"По данной ККТ имеются кассовые чеки. Удаление невозможно!");
					return;
				}

				if (!HandbookHelper.Confirm(string.Format(@"Удалить ККТ с заводским номером {0}?", cashRegister.FactoryNumber)))
				{
					return;
				}

				new CashRegisterProvider().DeleteById(cashRegister.Id);
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowFailure(@"удаления ККТ", ex);
			}

			// Reached after a delete or a reported failure; the early returns above skip the
			// reload.
			LoadCashRegisters();
		}
	}
}
