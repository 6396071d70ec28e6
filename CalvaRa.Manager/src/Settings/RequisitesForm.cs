/*
 * Dialog that edits the FSRAR ID. OK accepts only non-empty, all-digit text, stores it in new
 * Requisites and closes with OK.
 */
using System;
using System.Windows.Forms;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;

namespace CalvaRa.Manager.Settings
{
	/// <summary>
	/// Окно реквизитов организации в ФСРАР.
	/// </summary>
	public class RequisitesForm : Form
	{
		private TextBox fsrarTextBox;

		public RequisitesForm(Requisites settings)
		{
			InitializeComponent();

			fsrarTextBox.Text = settings.FSRAR_ID;
		}

		/// <summary>
		/// Измененные реквизиты.
		/// </summary>
		public Requisites Settings { get; private set; }

		private void InitializeComponent()
		{
			fsrarTextBox = DialogLayout.AddField(this, 0, @"ФСРАР ID:", 90, 200);
			DialogLayout.AddButtons(this, @"Реквизиты в ФСРАР", 302, 44).Click += okButton_Click;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// A rejected value warns and returns without setting DialogResult, so the dialog stays
			// open and Settings stays null.
			if (String.IsNullOrEmpty(fsrarTextBox.Text) || !InputChecker.IsOnlyDigits(fsrarTextBox.Text))
			{
				DialogLayout.Warn(@"ФСРАР ID должен быть указан и состоять только из цифр!");
				return;
			}

			Settings = new Requisites { FSRAR_ID = fsrarTextBox.Text };
			DialogResult = DialogResult.OK;
		}
	}
}
