using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Простой диалог ввода: столбец подписанных полей и выпадающих списков, кнопки "ОК" и "Отмена".
	/// </summary>
	public class InputDialog : Form
	{
		private Button okButton;
		private Button cancelButton;

		/// <summary>
		/// Количество добавленных строк.
		/// </summary>
		private int rows;

		private void InitializeComponent()
		{
			okButton = new Button { DialogResult = DialogResult.OK, Size = new Size(90, 25), TabIndex = 100, Text = @"ОК" };
			cancelButton = new Button { DialogResult = DialogResult.Cancel, Size = new Size(90, 25), TabIndex = 101, Text = @"Отмена" };
			SuspendLayout();
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			PlaceButtons();
			ResumeLayout(false);
		}

		/// <summary>
		/// Создаёт пустой диалог с заголовком caption.
		/// </summary>
		public InputDialog(string caption)
		{
			InitializeComponent();
			Text = caption;
		}

		/// <summary>
		/// Добавляет подписанное текстовое поле со значением value.
		/// </summary>
		public TextBox AddText(string label, string value)
		{
			var textBox = new TextBox { Text = value ?? string.Empty };
			AddRow(label, textBox);
			return textBox;
		}

		/// <summary>
		/// Добавляет подписанный выпадающий список; элементы показываются по свойству displayMember (или целиком, если оно пусто).
		/// </summary>
		public ComboBox AddCombo(string label, IEnumerable items, string displayMember)
		{
			var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = displayMember ?? string.Empty };
			foreach (var item in items)
			{
				comboBox.Items.Add(item);
			}
			AddRow(label, comboBox);
			if (comboBox.Items.Count != 0)
			{
				comboBox.SelectedIndex = 0;
			}
			return comboBox;
		}

		/// <summary>
		/// Размещает подпись и поле очередной строкой и сдвигает кнопки вниз.
		/// </summary>
		private void AddRow(string text, Control control)
		{
			int top = 12 + rows * 30;
			control.Location = new Point(140, top);
			control.Size = new Size(260, 21);
			control.TabIndex = rows;
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, top + 3), Text = text });
			Controls.Add(control);
			rows++;
			PlaceButtons();
		}

		/// <summary>
		/// Ставит кнопки под последней строкой и подгоняет размер окна.
		/// </summary>
		private void PlaceButtons()
		{
			int top = 12 + rows * 30 + 8;
			okButton.Location = new Point(214, top);
			cancelButton.Location = new Point(310, top);
			ClientSize = new Size(412, top + 37);
		}
	}
}
