using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CalvaRa.Manager.Help
{
	/// <summary>
	/// Окно сведений о программе: название, версия и авторские права из атрибутов сборки.
	/// </summary>
	public class AboutProgramm : Form
	{
		private Label productLabel;
		private Label versionLabel;
		private Label copyrightLabel;
		private Button okButton;

		public AboutProgramm()
		{
			InitializeComponent();

			Assembly assembly = Assembly.GetExecutingAssembly();
			productLabel.Text = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
			versionLabel.Text = string.Format(@"Версия: {0}", assembly.GetName().Version);
			copyrightLabel.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright;
		}

		private void InitializeComponent()
		{
			productLabel = new Label();
			versionLabel = new Label();
			copyrightLabel = new Label();
			okButton = new Button();
			SuspendLayout();
			// productLabel
			productLabel.AutoSize = true;
			productLabel.Font = new Font(Font, FontStyle.Bold);
			productLabel.Location = new Point(12, 12);
			// versionLabel
			versionLabel.AutoSize = true;
			versionLabel.Location = new Point(12, 36);
			// copyrightLabel
			copyrightLabel.AutoSize = true;
			copyrightLabel.Location = new Point(12, 58);
			// okButton
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(197, 86);
			okButton.Size = new Size(75, 23);
			okButton.Text = "ОК";
			// AboutProgramm
			AcceptButton = okButton;
			CancelButton = okButton;
			ClientSize = new Size(284, 121);
			Controls.AddRange(new Control[] { productLabel, versionLabel, copyrightLabel, okButton });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "О программе";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
