using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CalvaRa.Manager.Help
{
	/// <summary>
	/// Окно сведений о разработчике: компания и авторские права из атрибутов сборки.
	/// </summary>
	public class AboutDeveloper : Form
	{
		private Label companyLabel;
		private Label productLabel;
		private Label copyrightLabel;
		private Button okButton;

		public AboutDeveloper()
		{
			InitializeComponent();

			Assembly assembly = Assembly.GetExecutingAssembly();
			companyLabel.Text = string.Format(@"Разработчик: {0}", ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute))).Company);
			productLabel.Text = string.Format(@"Программа: {0}, версия {1}", ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product, assembly.GetName().Version);
			copyrightLabel.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright;
		}

		private void InitializeComponent()
		{
			companyLabel = new Label();
			productLabel = new Label();
			copyrightLabel = new Label();
			okButton = new Button();
			SuspendLayout();
			// companyLabel
			companyLabel.AutoSize = true;
			companyLabel.Font = new Font(Font, FontStyle.Bold);
			companyLabel.Location = new Point(12, 12);
			// productLabel
			productLabel.AutoSize = true;
			productLabel.Location = new Point(12, 36);
			// copyrightLabel
			copyrightLabel.AutoSize = true;
			copyrightLabel.Location = new Point(12, 58);
			// okButton
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(237, 86);
			okButton.Size = new Size(75, 23);
			okButton.Text = "ОК";
			// AboutDeveloper
			AcceptButton = okButton;
			CancelButton = okButton;
			ClientSize = new Size(324, 121);
			Controls.AddRange(new Control[] { companyLabel, productLabel, copyrightLabel, okButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "О разработчике";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
