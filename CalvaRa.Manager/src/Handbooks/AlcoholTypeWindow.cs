/*
 * Shows every AlcoholType record from BaseProvider in a two-column grid that is filled once, in
 * the constructor. A load failure is reported through HandbookHelper and leaves the grid without
 * data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Model;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник видов алкогольной продукции.
	/// </summary>
	public class AlcoholTypeWindow : Form
	{
		private DataGridView grid;

		public AlcoholTypeWindow()
		{
			InitializeComponent();

			try
			{
				grid.DataSource = new BaseProvider<AlcoholType>().GetAll();
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки справочника видов продукции", ex);
			}
		}

		private void InitializeComponent()
		{
			var typeNameColumn = HandbookHelper.Column("TypeName", @"Вид продукции", 100);
			typeNameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			grid = HandbookHelper.CreateGrid(HandbookHelper.Column("Code", @"Код", 60), typeNameColumn);
			SuspendLayout();
			ClientSize = new Size(600, 450);
			Controls.Add(grid);
			Text = @"Виды алкогольной продукции";
			ResumeLayout(false);
		}
	}
}
