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
		private Label storesLabel;
		private ListBox storesListBox;
		private Button upButton;
		private Button downButton;
		private Button okButton;
		private Button cancelButton;

		public RemainsForm(RemainsSettings settings)
		{
			InitializeComponent();

			try
			{
				IList<Store> stores = new StoreProvider().GetAll();

				// Сначала склады в сохраненном порядке, затем остальные.
				foreach (int id in settings.Priority)
				{
					Store store = stores.FirstOrDefault(x => x.StoreId == id);
					if (store != null)
					{
						storesListBox.Items.Add(store);
					}
				}

				foreach (Store store in stores.Where(x => !settings.Priority.Contains(x.StoreId)))
				{
					storesListBox.Items.Add(store);
				}
			}
			catch (CalvaRaException ex)
			{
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
			storesLabel = new Label();
			storesListBox = new ListBox();
			upButton = new Button();
			downButton = new Button();
			okButton = new Button();
			cancelButton = new Button();
			SuspendLayout();
			// storesLabel
			storesLabel.AutoSize = true;
			storesLabel.Location = new Point(12, 9);
			storesLabel.Text = "Порядок списания остатков со складов:";
			// storesListBox
			storesListBox.Location = new Point(12, 28);
			storesListBox.Size = new Size(260, 160);
			storesListBox.TabIndex = 0;
			// upButton
			upButton.Location = new Point(282, 28);
			upButton.Size = new Size(75, 23);
			upButton.TabIndex = 1;
			upButton.Text = "Вверх";
			upButton.Click += upButton_Click;
			// downButton
			downButton.Location = new Point(282, 57);
			downButton.Size = new Size(75, 23);
			downButton.TabIndex = 2;
			downButton.Text = "Вниз";
			downButton.Click += downButton_Click;
			// okButton
			okButton.Location = new Point(201, 200);
			okButton.Size = new Size(75, 23);
			okButton.TabIndex = 3;
			okButton.Text = "ОК";
			okButton.Click += okButton_Click;
			// cancelButton
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(282, 200);
			cancelButton.Size = new Size(75, 23);
			cancelButton.TabIndex = 4;
			cancelButton.Text = "Отмена";
			// RemainsForm
			AcceptButton = okButton;
			CancelButton = cancelButton;
			ClientSize = new Size(369, 235);
			Controls.AddRange(new Control[] { storesLabel, storesListBox, upButton, downButton, okButton, cancelButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Списание остатков";
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Перемещает выбранный склад на shift позиций.
		/// </summary>
		private void MoveSelected(int shift)
		{
			int index = storesListBox.SelectedIndex;
			int target = index + shift;

			if (index < 0 || target < 0 || target >= storesListBox.Items.Count)
			{
				return;
			}

			object item = storesListBox.Items[index];
			storesListBox.Items.RemoveAt(index);
			storesListBox.Items.Insert(target, item);
			storesListBox.SelectedIndex = target;
		}

		private void upButton_Click(object sender, EventArgs e)
		{
			MoveSelected(-1);
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			MoveSelected(1);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			Settings = new RemainsSettings
			           	{
			           		Priority = storesListBox.Items.Cast<Store>().Select(x => x.StoreId).ToList()
			           	};
			DialogResult = DialogResult.OK;
		}
	}
}
