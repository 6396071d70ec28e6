/*
 * Dialog that edits the order in which stores are used for writing off remains. It lists every
 * store, first those named in the saved priority and then the rest, and the Up and Down buttons
 * move the selected store. OK turns the final list order into new RemainsSettings and closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Settings;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно настроек списания остатков: порядок складов, с которых списываются остатки.
	/// </summary>
	public class RemainsForm : Form
	{
		private ListBox storesListBox;

		public RemainsForm(RemainsSettings settings)
		{
			InitializeComponent();

			try
			{
				// For example, with stores 1, 2 and 3 and a saved priority of [3, 7], the list is
				// 3, 1, 2, because id 7 has no store and is dropped.
				IList<Store> stores = new StoreProvider().GetAll();

				// Сначала склады в сохраненном порядке, затем остальные.
				storesListBox.Items.AddRange(settings.Priority.Select(id => stores.FirstOrDefault(x => x.StoreId == id)).Where(x => x != null)
					.Concat(stores.Where(x => !settings.Priority.Contains(x.StoreId))).ToArray());
			}
			catch (CalvaRaException ex)
			{
				// If loading fails, nothing is added and the list stays empty.
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки складов произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Настройки с новым порядком складов.
		/// </summary>
		public RemainsSettings Settings { get; private set; }

		private void InitializeComponent()
		{
			DialogLayout.AddLabel(this, 9, @"Порядок списания остатков со складов:");
			storesListBox = DialogLayout.Place(this, new ListBox { Size = new Size(260, 160) }, 12, 28);
			DialogLayout.AddButton(this, @"Вверх", 282, 28).Click += (sender, e) => MoveSelected(-1);
			DialogLayout.AddButton(this, @"Вниз", 282, 57).Click += (sender, e) => MoveSelected(1);
			DialogLayout.AddButtons(this, @"Списание остатков", 369, 200).Click += okButton_Click;
		}

		/// <summary>
		/// Перемещает выбранный склад на shift позиций.
		/// </summary>
		private void MoveSelected(int shift)
		{
			// SelectedIndex is -1 when nothing is selected, and that case is caught below.
			int index = storesListBox.SelectedIndex;
			int target = index + shift;

			// Moving the first item up or the last item down gives a target outside the list, so
			// nothing happens.
			if (index < 0 || target < 0 || target >= storesListBox.Items.Count)
			{
				return;
			}

			object item = storesListBox.Items[index];
			storesListBox.Items.RemoveAt(index);
			storesListBox.Items.Insert(target, item);
			// The moved store stays selected, so repeated clicks keep moving it.
			storesListBox.SelectedIndex = target;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The list holds only Store objects, so the cast always succeeds, and the list order
			// becomes the new priority.
			Settings = new RemainsSettings { Priority = storesListBox.Items.Cast<Store>().Select(x => x.StoreId).ToList() };
			DialogResult = DialogResult.OK;
		}
	}
}
