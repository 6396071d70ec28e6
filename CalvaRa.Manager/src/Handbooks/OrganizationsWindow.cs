/*
 * Lists the EGAIS organizations stored in the database, sends UTM a request for an organization
 * handbook by INN, and deletes organizations. The request does not change the grid: the message
 * shown after sending says the handbook loads once UTM replies, so the user presses "Обновить" to
 * reload. Deletion is refused while the alcohol product handbook still references the
 * organization.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper.Settings;
using CalvaRa.Logic.Building;
using CalvaRa.Logic.Helpers;

namespace CalvaRa.Manager.Handbooks
{
	/// <summary>
	/// Справочник организаций ЕГАИС: список, запрос в УТМ по ИНН, удаление.
	/// </summary>
	public class OrganizationsWindow : Form
	{
		private TextBox innTextBox;
		private DataGridView grid;

		/// <summary>
		/// Настройки подключения к УТМ
		/// </summary>
		private UTMSettings UTMSettings { get; set; }

		/// <summary>
		/// Реквизиты в ФСРАР
		/// </summary>
		private Requisites Requisites { get; set; }

		/// <summary>
		/// Settings and requisites are stored before the window is built, and the grid is filled at
		/// once rather than on Load.
		/// </summary>
		public OrganizationsWindow(UTMSettings settings, Requisites requisites)
		{
			UTMSettings = settings;
			Requisites = requisites;

			InitializeComponent();
			LoadOrganizations();
		}

		private void InitializeComponent()
		{
			innTextBox = new TextBox();
			var topPanel = HandbookHelper.CreateRequestPanel(innTextBox, requestButton_Click, refreshButton_Click);
			topPanel.Controls.Add(HandbookHelper.CreateRequestButton(@"Удалить", 377, deleteButton_Click));
			grid = HandbookHelper.CreateGrid(
				HandbookHelper.Column("ClientRegId", @"Код в ФСРАР", 110),
				HandbookHelper.Column("INN", @"ИНН", 90),
				HandbookHelper.Column("KPP", @"КПП", 80),
				HandbookHelper.Column("FullName", @"Полное наименование", 220),
				HandbookHelper.Column("ShortName", @"Краткое наименование", 150),
				HandbookHelper.Column("StateName", @"Состояние", 90),
				HandbookHelper.Column("ShortAddress", @"Адрес", 250));
			SuspendLayout();
			ClientSize = new Size(800, 450);
			Controls.Add(grid);
			Controls.Add(topPanel);
			Text = @"Справочник организаций";
			ResumeLayout(false);
		}

		/// <summary>
		/// Загружает список организаций из базы
		/// </summary>
		private void LoadOrganizations()
		{
			try
			{
				// The grid's whole data source is replaced on every load, so the selection returns
				// to the grid's default.
				grid.DataSource = new OrganizationProvider().GetAll();
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowError(@"загрузки справочника организаций", ex);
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
			// RequestHandbook trims the INN, rejects empty or non-digit input and a missing FSRAR
			// id, then builds the query with QueryPartnerBuilder from the FSRAR id and the INN.
			HandbookHelper.RequestHandbook(UTMSettings, Requisites, innTextBox.Text, @"Укажите ИНН организации (только цифры)!",
			                               RequestType.OrganizationHandbook, (fsrarId, inn) => new QueryPartnerBuilder(fsrarId, inn).Query);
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

				var organization = (Organization) grid.CurrentRow.DataBoundItem;

				// The reference check runs before the confirmation, so the user is never asked
				// about an organization that cannot be deleted.
				if (new AlcoholProductProvider().ExistsOrganization(organization.OrganizationId))
				{
					HandbookHelper.Warn(@"Удаление невозможно - организация указана в справочнике алкогольной продукции.");
					return;
				}

				if (HandbookHelper.Confirm(string.Format(@"Удалить организацию «{0}»?", organization.FullName)))
				{
					// The grid is reloaded only after a successful delete; a failure goes to
					// ShowFailure.
					new OrganizationProvider().Delete(organization);
					LoadOrganizations();
				}
			}
			catch (Exception ex)
			{
				HandbookHelper.ShowFailure(@"удаления", ex);
			}
		}
	}
}
