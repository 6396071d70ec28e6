using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Helper.Validation;
using CalvaRa.Logic.Building;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Parsing;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник организаций ЕГАИС: список, запрос в УТМ по ИНН, удаление.
	/// </summary>
	public class OrganizationsWindow : Form
	{
		private Panel topPanel;
		private Label innLabel;
		private TextBox innTextBox;
		private Button requestButton;
		private Button refreshButton;
		private Button deleteButton;
		private DataGridView grid;

		/// <summary>
		/// Настройки подключения к УТМ
		/// </summary>
		private UTMSettings UTMSettings { get; set; }

		/// <summary>
		/// Реквизиты в ФСРАР
		/// </summary>
		private Requisites Requisites { get; set; }

		public OrganizationsWindow(UTMSettings settings, Requisites requisites)
		{
			UTMSettings = settings;
			Requisites = requisites;

			InitializeComponent();
			LoadOrganizations();
		}

		private void InitializeComponent()
		{
			topPanel = new Panel();
			innLabel = new Label();
			innTextBox = new TextBox();
			requestButton = new Button();
			refreshButton = new Button();
			deleteButton = new Button();
			grid = new DataGridView();
			topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)grid).BeginInit();
			SuspendLayout();
			// innLabel
			innLabel.AutoSize = true;
			innLabel.Location = new Point(8, 12);
			innLabel.Text = @"ИНН:";
			// innTextBox
			innTextBox.Location = new Point(45, 9);
			innTextBox.MaxLength = 12;
			innTextBox.Size = new Size(120, 20);
			// requestButton
			requestButton.Location = new Point(171, 7);
			requestButton.Size = new Size(90, 23);
			requestButton.Text = @"Запросить";
			requestButton.Click += requestButton_Click;
			// refreshButton
			refreshButton.Location = new Point(281, 7);
			refreshButton.Size = new Size(90, 23);
			refreshButton.Text = @"Обновить";
			refreshButton.Click += refreshButton_Click;
			// deleteButton
			deleteButton.Location = new Point(377, 7);
			deleteButton.Size = new Size(90, 23);
			deleteButton.Text = @"Удалить";
			deleteButton.Click += deleteButton_Click;
			// topPanel
			topPanel.Controls.AddRange(new Control[] { innLabel, innTextBox, requestButton, refreshButton, deleteButton });
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 38;
			// grid
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.AutoGenerateColumns = false;
			grid.Columns.AddRange(new DataGridViewColumn[]
			                      	{
			                      		Column("ClientRegId", @"Код в ФСРАР", 110),
			                      		Column("INN", @"ИНН", 90),
			                      		Column("KPP", @"КПП", 80),
			                      		Column("FullName", @"Полное наименование", 220),
			                      		Column("ShortName", @"Краткое наименование", 150),
			                      		Column("StateName", @"Состояние", 90),
			                      		Column("ShortAddress", @"Адрес", 250)
			                      	});
			grid.Dock = DockStyle.Fill;
			grid.MultiSelect = false;
			grid.ReadOnly = true;
			grid.RowHeadersVisible = false;
			grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// OrganizationsWindow
			ClientSize = new Size(800, 450);
			Controls.Add(grid);
			Controls.Add(topPanel);
			Text = @"Справочник организаций";
			topPanel.ResumeLayout(false);
			topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)grid).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Создает колонку таблицы, привязанную к свойству
		/// </summary>
		private static DataGridViewTextBoxColumn Column(string property, string header, int width)
		{
			return new DataGridViewTextBoxColumn { Name = property, DataPropertyName = property, HeaderText = header, Width = width };
		}

		/// <summary>
		/// Загружает список организаций из базы
		/// </summary>
		private void LoadOrganizations()
		{
			try
			{
				grid.DataSource = new OrganizationProvider().GetAll();
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время загрузки справочника организаций произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			LoadOrganizations();
		}

		/// <summary>
		/// Отправляет в УТМ запрос справочника организаций по ИНН
		/// </summary>
		private void requestButton_Click(object sender, EventArgs e)
		{
			try
			{
				string inn = innTextBox.Text.Trim();

				if (inn.Length == 0 || !InputChecker.IsOnlyDigits(inn))
				{
					MessageBox.Show(@"Укажите ИНН организации (только цифры)!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (Requisites == null || string.IsNullOrEmpty(Requisites.FSRAR_ID))
				{
					MessageBox.Show(@"Не задан идентификатор в ФСРАР! Укажите его в меню Настройки - Реквизиты в ФСРАР.", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				string query = new QueryPartnerBuilder(Requisites.FSRAR_ID, inn).Query;
				string address = new AddressWrapper(UTMSettings.IP, UTMSettings.Port).GetAddress(RequestType.OrganizationHandbook);
				string reply = new HttpSender(UTMSettings.Timeout).Send(new Uri(address), query);
				var answer = new AnswerParser().Parse(reply);

				MessageBox.Show(string.Format(@"Запрос отправлен. Идентификатор запроса: {0}. Справочник будет загружен после получения ответа от УТМ.", answer.Url), @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время отправки запроса произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// Удаляет выбранную организацию, если на нее не ссылается продукция
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
			try
			{
				if (grid.CurrentRow == null)
				{
					return;
				}

				var organization = (Organization)grid.CurrentRow.DataBoundItem;

				if (new AlcoholProductProvider().ExistsOrganization(organization.OrganizationId))
				{
					MessageBox.Show(@"Удаление невозможно - организация указана в справочнике алкогольной продукции.", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				if (MessageBox.Show(string.Format(@"Удалить организацию «{0}»?", organization.FullName), @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					new OrganizationProvider().Delete(organization);
					LoadOrganizations();
				}
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время удаления произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
