using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Разметка небольших диалогов: подписи и поля ввода строками через 26 точек, кнопки внизу справа,
	/// предупреждения о неверном вводе
	/// </summary>
	internal static class DialogLayout
	{
		/// <summary>
		/// Помещает элемент в окно следующим по порядку обхода
		/// </summary>
		public static T Place<T>(Form form, T control, int x, int y) where T : Control
		{
			control.Location = new Point(x, y);
			control.TabIndex = form.Controls.Count;
			form.Controls.Add(control);
			return control;
		}

		/// <summary>
		/// Подпись у левого края окна
		/// </summary>
		public static Label AddLabel(Form form, int top, string text)
		{
			return Place(form, new Label { AutoSize = true, Text = text }, 12, top);
		}

		/// <summary>
		/// Строка row (с нуля): подпись и поле ввода шириной width от отступа left
		/// </summary>
		public static TextBox AddField(Form form, int row, string caption, int left, int width)
		{
			AddLabel(form, 15 + 26 * row, caption);
			return Place(form, new TextBox { Size = new Size(width, 20) }, left, 12 + 26 * row);
		}

		/// <summary>
		/// Кнопка обычного размера
		/// </summary>
		public static Button AddButton(Form form, string text, int x, int y)
		{
			return Place(form, new Button { Size = new Size(75, 23), Text = text }, x, y);
		}

		/// <summary>
		/// Рамка диалога без кнопок свертывания, по центру родительского окна
		/// </summary>
		public static void MakeDialog(Form form, string title)
		{
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.Text = title;
		}

		/// <summary>
		/// Завершает диалог шириной width: кнопки подтверждения и отмены внизу справа на высоте top.
		/// Без cancelText - одна кнопка, закрывающая окно с результатом OK.
		/// </summary>
		/// <returns>Кнопка подтверждения</returns>
		public static Button AddButtons(Form form, string title, int width, int top, string okText = @"ОК", string cancelText = @"Отмена")
		{
			Button okButton = cancelText == null ? null : AddButton(form, okText, width - 168, top);
			Button closeButton = AddButton(form, cancelText ?? okText, width - 87, top);
			closeButton.DialogResult = okButton == null ? DialogResult.OK : DialogResult.Cancel;
			form.AcceptButton = okButton ?? closeButton;
			form.CancelButton = closeButton;
			form.ClientSize = new Size(width, top + 35);
			MakeDialog(form, title);
			return okButton ?? closeButton;
		}

		/// <summary>
		/// Предупреждение о неверном вводе
		/// </summary>
		public static void Warn(string text)
		{
			MessageBox.Show(text, @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Целое число из поля; если оно не из одних цифр, показывает предупреждение message
		/// </summary>
		public static bool TryGetNumber(TextBox box, string message, out int value)
		{
			value = 0;
			if (InputChecker.IsOnlyDigits(box.Text) && int.TryParse(box.Text, out value))
			{
				return true;
			}

			Warn(message);
			return false;
		}
	}
}
