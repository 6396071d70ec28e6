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
				MessageBox.Show(string.Format(@"Во время загрузки справочника видов продукции произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void InitializeComponent()
		{
			grid = new DataGridView();
			((System.ComponentModel.ISupportInitialize)grid).BeginInit();
			SuspendLayout();
			// grid
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AutoGenerateColumns = false;
			grid.Columns.AddRange(new DataGridViewColumn[]
			                      	{
			                      		new DataGridViewTextBoxColumn { Name = "Code", DataPropertyName = "Code", HeaderText = @"Код", Width = 60 },
			                      		new DataGridViewTextBoxColumn { Name = "TypeName", DataPropertyName = "TypeName", HeaderText = @"Вид продукции", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill }
			                      	});
			grid.Dock = DockStyle.Fill;
			grid.MultiSelect = false;
			grid.ReadOnly = true;
			grid.RowHeadersVisible = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// AlcoholTypeWindow
			ClientSize = new Size(600, 450);
			Controls.Add(grid);
			Text = @"Виды алкогольной продукции";
			((System.ComponentModel.ISupportInitialize)grid).EndInit();
			ResumeLayout(false);
		}
	}
}
