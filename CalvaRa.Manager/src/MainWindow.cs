/*
 * Main MDI window of the manager application. At start-up it makes sure the database exists, loads
 * each persisted settings object through Serializer<T> with a fallback on failure, and starts the
 * UTM worker and the general worker in the background. It then shows the login dialog, enables the
 * menus to match the result and launches the till TCP server. Menu handlers open MDI child windows
 * or modal dialogs, and they export stores, groups, goods and remains to CSV or import them from
 * CSV when existing data allows it. Settings dialogs save their result back to disk, and the UTM
 * settings and requisites are also pushed to the running worker. The handlers share the settings
 * objects, CurrentUser, the Server instance and the LogOn flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Files;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Manager.Handbooks;
using CalvaRa.Manager.Help;
using CalvaRa.Manager.Net;
using CalvaRa.Manager.Programm;
using CalvaRa.Manager.Service;
using CalvaRa.Manager.Settings;
using Microsoft.VisualBasic.FileIO;
using CalvaRa.Core.Model;
using System.IO;

namespace CalvaRa.Manager
{
	///<summary>
	/// Главная форма.
	///</summary>
	public class MainWindow : Form
	{
		#region Designer

		/// <summary>
		/// Designer container; Dispose releases it only when it is not null.
		/// </summary>
		private IContainer components;
		private StatusStrip statusStrip1;
		/// <summary>
		/// Status bar text that UpdateMenu sets to the current user's name, or to the not-logged-in
		/// caption.
		/// </summary>
		private ToolStripStatusLabel toolStripStatusLabel1;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem программаToolStripMenuItem;
		private ToolStripMenuItem отчетыToolStripMenuItem;
		private ToolStripMenuItem окнаToolStripMenuItem;
		private ToolStripMenuItem помощьToolStripMenuItem;
		/// <summary>
		/// Login/logout item under the program menu; UpdateMenu switches its caption by LogOn, and
		/// its click handler branches on the same flag.
		/// </summary>
		private ToolStripMenuItem toolStripMenuItem2;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem выходToolStripMenuItem;
		private ToolStripMenuItem товарыToolStripMenuItem;
		private ToolStripMenuItem операцииToolStripMenuItem;
		private ToolStripMenuItem отчетыToolStripMenuItem1;
		private ToolStripMenuItem еГАИСToolStripMenuItem;
		private ToolStripMenuItem группыТоваровToolStripMenuItem;
		private ToolStripMenuItem складыToolStripMenuItem;
		private ToolStripMenuItem документацияToolStripMenuItem;
		private ToolStripMenuItem оПрограммеToolStripMenuItem;
		private ToolStripMenuItem оРазработчикеToolStripMenuItem;
		private ToolStripMenuItem проверкаОбновленийToolStripMenuItem;
		private ToolStripMenuItem настройкиToolStripMenuItem;
		/// <summary>
		/// A single item that both starts and stops the server; LaunchServer and StopServer switch
		/// its caption between the two actions.
		/// </summary>
		private ToolStripMenuItem остановитьToolStripMenuItem;
		private ToolStripMenuItem еГАИСToolStripMenuItem1;
		private ToolStripMenuItem импортToolStripMenuItem1;
		private ToolStripMenuItem экспортToolStripMenuItem;
		private ToolStripMenuItem входящиеТТНToolStripMenuItem;
		private ToolStripMenuItem кассыToolStripMenuItem;
		private ToolStripMenuItem парольПользователяToolStripMenuItem;
		private ToolStripMenuItem реквизитыФСРАРToolStripMenuItem;
		private ToolStripMenuItem справочникиToolStripMenuItem;
		private ToolStripMenuItem организацийToolStripMenuItem;
		private ToolStripMenuItem алкогольнойПродукцииToolStripMenuItem;
		private ToolStripMenuItem остаткиАПToolStripMenuItem;
		private ToolStripMenuItem видовПродукцииToolStripMenuItem;
		private ToolStripMenuItem складыToolStripMenuItem1;
		private ToolStripMenuItem группыToolStripMenuItem;
		private ToolStripMenuItem товарыToolStripMenuItem1;
		private ToolStripMenuItem остаткиToolStripMenuItem;
		private ToolStripMenuItem пустоНахToolStripMenuItem;
		private ToolStripMenuItem складыToolStripMenuItem2;
		private ToolStripMenuItem группыToolStripMenuItem1;
		private ToolStripMenuItem товарыToolStripMenuItem2;
		private ToolStripMenuItem остаткиToolStripMenuItem1;
		private ToolStripMenuItem кассовыйСерверToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem статистикаПродажToolStripMenuItem;
		private ToolStripMenuItem статистикаПоККТToolStripMenuItem;
		private ToolStripMenuItem остаткиТоваровToolStripMenuItem;
		private ToolStripMenuItem очиститьToolStripMenuItem;
		private ToolStripMenuItem кассовыеЧекиToolStripMenuItem;
		private ToolStripMenuItem остаткиТоваровToolStripMenuItem1;
		/// <summary>
		/// Hidden in InitializeComponent through Visible = false, so its handler can run only if
		/// the item is made visible.
		/// </summary>
		private ToolStripMenuItem списаниеОстатковToolStripMenuItem;
		/// <summary>
		/// Also hidden in InitializeComponent; its handler only shows a notice.
		/// </summary>
		private ToolStripMenuItem импортДокументаToolStripMenuItem;

		/// <summary>
		/// On explicit disposal the designer container is released first, then Form disposes the
		/// rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menu tree and the status bar and wires each item's Click handler. It also
		/// makes the form a maximized MDI container whose window list hangs off the Окна menu, and
		/// hooks FormClosing. Six of the eight top-level menus start disabled here until UpdateMenu
		/// runs.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainWindow));
			statusStrip1 = new StatusStrip();
			toolStripStatusLabel1 = new ToolStripStatusLabel();
			menuStrip1 = new MenuStrip();
			программаToolStripMenuItem = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripMenuItem();
			остановитьToolStripMenuItem = new ToolStripMenuItem();
			проверкаОбновленийToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			выходToolStripMenuItem = new ToolStripMenuItem();
			отчетыToolStripMenuItem = new ToolStripMenuItem();
			товарыToolStripMenuItem = new ToolStripMenuItem();
			группыТоваровToolStripMenuItem = new ToolStripMenuItem();
			складыToolStripMenuItem = new ToolStripMenuItem();
			операцииToolStripMenuItem = new ToolStripMenuItem();
			импортToolStripMenuItem1 = new ToolStripMenuItem();
			складыToolStripMenuItem2 = new ToolStripMenuItem();
			группыToolStripMenuItem1 = new ToolStripMenuItem();
			товарыToolStripMenuItem2 = new ToolStripMenuItem();
			остаткиToolStripMenuItem1 = new ToolStripMenuItem();
			экспортToolStripMenuItem = new ToolStripMenuItem();
			складыToolStripMenuItem1 = new ToolStripMenuItem();
			группыToolStripMenuItem = new ToolStripMenuItem();
			товарыToolStripMenuItem1 = new ToolStripMenuItem();
			остаткиToolStripMenuItem = new ToolStripMenuItem();
			очиститьToolStripMenuItem = new ToolStripMenuItem();
			кассовыеЧекиToolStripMenuItem = new ToolStripMenuItem();
			остаткиТоваровToolStripMenuItem1 = new ToolStripMenuItem();
			импортДокументаToolStripMenuItem = new ToolStripMenuItem();
			еГАИСToolStripMenuItem = new ToolStripMenuItem();
			входящиеТТНToolStripMenuItem = new ToolStripMenuItem();
			справочникиToolStripMenuItem = new ToolStripMenuItem();
			организацийToolStripMenuItem = new ToolStripMenuItem();
			алкогольнойПродукцииToolStripMenuItem = new ToolStripMenuItem();
			видовПродукцииToolStripMenuItem = new ToolStripMenuItem();
			остаткиАПToolStripMenuItem = new ToolStripMenuItem();
			отчетыToolStripMenuItem1 = new ToolStripMenuItem();
			статистикаПродажToolStripMenuItem = new ToolStripMenuItem();
			пустоНахToolStripMenuItem = new ToolStripMenuItem();
			статистикаПоККТToolStripMenuItem = new ToolStripMenuItem();
			остаткиТоваровToolStripMenuItem = new ToolStripMenuItem();
			настройкиToolStripMenuItem = new ToolStripMenuItem();
			кассыToolStripMenuItem = new ToolStripMenuItem();
			кассовыйСерверToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			еГАИСToolStripMenuItem1 = new ToolStripMenuItem();
			реквизитыФСРАРToolStripMenuItem = new ToolStripMenuItem();
			toolStripSeparator3 = new ToolStripSeparator();
			списаниеОстатковToolStripMenuItem = new ToolStripMenuItem();
			парольПользователяToolStripMenuItem = new ToolStripMenuItem();
			окнаToolStripMenuItem = new ToolStripMenuItem();
			помощьToolStripMenuItem = new ToolStripMenuItem();
			документацияToolStripMenuItem = new ToolStripMenuItem();
			оПрограммеToolStripMenuItem = new ToolStripMenuItem();
			оРазработчикеToolStripMenuItem = new ToolStripMenuItem();
			statusStrip1.SuspendLayout();
			menuStrip1.SuspendLayout();
			SuspendLayout();
			// statusStrip1
			statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
			statusStrip1.Location = new Point(0, 391);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new Size(784, 22);
			statusStrip1.TabIndex = 1;
			statusStrip1.Text = "statusStrip1";
			// toolStripStatusLabel1
			toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			toolStripStatusLabel1.Size = new Size(109, 17);
			toolStripStatusLabel1.Text = "toolStripStatusLabel1";
			// menuStrip1
			menuStrip1.Items.AddRange(new ToolStripItem[]
			                          	{
			                          		программаToolStripMenuItem, отчетыToolStripMenuItem, операцииToolStripMenuItem,
			                          		еГАИСToolStripMenuItem, отчетыToolStripMenuItem1, настройкиToolStripMenuItem,
			                          		окнаToolStripMenuItem, помощьToolStripMenuItem
			                          	});
			menuStrip1.Location = new Point(0, 0);
			menuStrip1.MdiWindowListItem = окнаToolStripMenuItem;
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Size = new Size(784, 24);
			menuStrip1.TabIndex = 2;
			menuStrip1.Text = "menuStrip1";
			// программаToolStripMenuItem
			программаToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                                  	{
			                                                  		toolStripMenuItem2, остановитьToolStripMenuItem,
			                                                  		проверкаОбновленийToolStripMenuItem, toolStripSeparator1,
			                                                  		выходToolStripMenuItem
			                                                  	});
			программаToolStripMenuItem.Name = "программаToolStripMenuItem";
			программаToolStripMenuItem.Size = new Size(73, 20);
			программаToolStripMenuItem.Text = "Программа";
			// toolStripMenuItem2
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new Size(186, 22);
			toolStripMenuItem2.Text = "Войти";
			toolStripMenuItem2.Click += toolStripMenuItem2_Click;
			// остановитьToolStripMenuItem
			остановитьToolStripMenuItem.Name = "остановитьToolStripMenuItem";
			остановитьToolStripMenuItem.Size = new Size(186, 22);
			остановитьToolStripMenuItem.Text = "Остановить сервер";
			остановитьToolStripMenuItem.Click += остановитьToolStripMenuItem_Click;
			// проверкаОбновленийToolStripMenuItem
			проверкаОбновленийToolStripMenuItem.Name = "проверкаОбновленийToolStripMenuItem";
			проверкаОбновленийToolStripMenuItem.Size = new Size(186, 22);
			проверкаОбновленийToolStripMenuItem.Text = "Проверка обновлений";
			проверкаОбновленийToolStripMenuItem.Click += проверкаОбновленийToolStripMenuItem_Click;
			// toolStripSeparator1
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(183, 6);
			// выходToolStripMenuItem
			выходToolStripMenuItem.Name = "выходToolStripMenuItem";
			выходToolStripMenuItem.Size = new Size(186, 22);
			выходToolStripMenuItem.Text = "Закрыть программу";
			выходToolStripMenuItem.Click += выходToolStripMenuItem_Click;
			// отчетыToolStripMenuItem
			отчетыToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                               	{
			                                               		товарыToolStripMenuItem, группыТоваровToolStripMenuItem,
			                                               		складыToolStripMenuItem
			                                               	});
			отчетыToolStripMenuItem.Enabled = false;
			отчетыToolStripMenuItem.Name = "отчетыToolStripMenuItem";
			отчетыToolStripMenuItem.Size = new Size(86, 20);
			отчетыToolStripMenuItem.Text = "Справочники";
			// товарыToolStripMenuItem
			товарыToolStripMenuItem.Name = "товарыToolStripMenuItem";
			товарыToolStripMenuItem.Size = new Size(157, 22);
			товарыToolStripMenuItem.Text = "Товары";
			товарыToolStripMenuItem.Click += товарыToolStripMenuItem_Click;
			// группыТоваровToolStripMenuItem
			группыТоваровToolStripMenuItem.Name = "группыТоваровToolStripMenuItem";
			группыТоваровToolStripMenuItem.Size = new Size(157, 22);
			группыТоваровToolStripMenuItem.Text = "Группы товаров";
			группыТоваровToolStripMenuItem.Click += группыТоваровToolStripMenuItem_Click;
			// складыToolStripMenuItem
			складыToolStripMenuItem.Name = "складыToolStripMenuItem";
			складыToolStripMenuItem.Size = new Size(157, 22);
			складыToolStripMenuItem.Text = "Склады";
			складыToolStripMenuItem.Click += складыToolStripMenuItem_Click;
			// операцииToolStripMenuItem
			операцииToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                                 	{
			                                                 		импортToolStripMenuItem1, экспортToolStripMenuItem,
			                                                 		очиститьToolStripMenuItem, импортДокументаToolStripMenuItem
			                                                 	});
			операцииToolStripMenuItem.Enabled = false;
			операцииToolStripMenuItem.Name = "операцииToolStripMenuItem";
			операцииToolStripMenuItem.Size = new Size(55, 20);
			операцииToolStripMenuItem.Text = "Сервис";
			// импортToolStripMenuItem1
			импортToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[]
			                                                	{
			                                                		складыToolStripMenuItem2, группыToolStripMenuItem1,
			                                                		товарыToolStripMenuItem2, остаткиToolStripMenuItem1
			                                                	});
			импортToolStripMenuItem1.Name = "импортToolStripMenuItem1";
			импортToolStripMenuItem1.Size = new Size(169, 22);
			импортToolStripMenuItem1.Text = "Импорт";
			// складыToolStripMenuItem2
			складыToolStripMenuItem2.Name = "складыToolStripMenuItem2";
			складыToolStripMenuItem2.Size = new Size(157, 22);
			складыToolStripMenuItem2.Text = "Склады";
			складыToolStripMenuItem2.Click += складыToolStripMenuItem2_Click;
			// группыToolStripMenuItem1
			группыToolStripMenuItem1.Name = "группыToolStripMenuItem1";
			группыToolStripMenuItem1.Size = new Size(157, 22);
			группыToolStripMenuItem1.Text = "Группы товаров";
			группыToolStripMenuItem1.Click += группыToolStripMenuItem1_Click;
			// товарыToolStripMenuItem2
			товарыToolStripMenuItem2.Name = "товарыToolStripMenuItem2";
			товарыToolStripMenuItem2.Size = new Size(157, 22);
			товарыToolStripMenuItem2.Text = "Товары";
			товарыToolStripMenuItem2.Click += товарыToolStripMenuItem2_Click;
			// остаткиToolStripMenuItem1
			остаткиToolStripMenuItem1.Name = "остаткиToolStripMenuItem1";
			остаткиToolStripMenuItem1.Size = new Size(157, 22);
			остаткиToolStripMenuItem1.Text = "Остатки";
			остаткиToolStripMenuItem1.Click += остаткиToolStripMenuItem1_Click;
			// экспортToolStripMenuItem
			экспортToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                                	{
			                                                		складыToolStripMenuItem1, группыToolStripMenuItem,
			                                                		товарыToolStripMenuItem1, остаткиToolStripMenuItem
			                                                	});
			экспортToolStripMenuItem.Name = "экспортToolStripMenuItem";
			экспортToolStripMenuItem.Size = new Size(169, 22);
			экспортToolStripMenuItem.Text = "Экспорт";
			// складыToolStripMenuItem1
			складыToolStripMenuItem1.Name = "складыToolStripMenuItem1";
			складыToolStripMenuItem1.Size = new Size(157, 22);
			складыToolStripMenuItem1.Text = "Склады";
			складыToolStripMenuItem1.Click += складыToolStripMenuItem1_Click;
			// группыToolStripMenuItem
			группыToolStripMenuItem.Name = "группыToolStripMenuItem";
			группыToolStripMenuItem.Size = new Size(157, 22);
			группыToolStripMenuItem.Text = "Группы товаров";
			группыToolStripMenuItem.Click += группыToolStripMenuItem_Click;
			// товарыToolStripMenuItem1
			товарыToolStripMenuItem1.Name = "товарыToolStripMenuItem1";
			товарыToolStripMenuItem1.Size = new Size(157, 22);
			товарыToolStripMenuItem1.Text = "Товары";
			товарыToolStripMenuItem1.Click += товарыToolStripMenuItem1_Click;
			// остаткиToolStripMenuItem
			остаткиToolStripMenuItem.Name = "остаткиToolStripMenuItem";
			остаткиToolStripMenuItem.Size = new Size(157, 22);
			остаткиToolStripMenuItem.Text = "Остатки";
			остаткиToolStripMenuItem.Click += остаткиToolStripMenuItem_Click;
			// очиститьToolStripMenuItem
			очиститьToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                                 	{
			                                                 		кассовыеЧекиToolStripMenuItem, остаткиТоваровToolStripMenuItem1
			                                                 	});
			очиститьToolStripMenuItem.Name = "очиститьToolStripMenuItem";
			очиститьToolStripMenuItem.Size = new Size(169, 22);
			очиститьToolStripMenuItem.Text = "Очистить";
			// кассовыеЧекиToolStripMenuItem
			кассовыеЧекиToolStripMenuItem.Name = "кассовыеЧекиToolStripMenuItem";
			кассовыеЧекиToolStripMenuItem.Size = new Size(162, 22);
			кассовыеЧекиToolStripMenuItem.Text = "Кассовые чеки";
			кассовыеЧекиToolStripMenuItem.Click += кассовыеЧекиToolStripMenuItem_Click;
			// остаткиТоваровToolStripMenuItem1
			остаткиТоваровToolStripMenuItem1.Name = "остаткиТоваровToolStripMenuItem1";
			остаткиТоваровToolStripMenuItem1.Size = new Size(162, 22);
			остаткиТоваровToolStripMenuItem1.Text = "Остатки товаров";
			остаткиТоваровToolStripMenuItem1.Click += остаткиТоваровToolStripMenuItem1_Click;
			// импортДокументаToolStripMenuItem
			импортДокументаToolStripMenuItem.Name = "импортДокументаToolStripMenuItem";
			импортДокументаToolStripMenuItem.Size = new Size(169, 22);
			импортДокументаToolStripMenuItem.Text = "Импорт документа";
			импортДокументаToolStripMenuItem.Visible = false;
			импортДокументаToolStripMenuItem.Click += импортДокументаToolStripMenuItem_Click;
			// еГАИСToolStripMenuItem
			еГАИСToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                              	{
			                                              		входящиеТТНToolStripMenuItem, справочникиToolStripMenuItem,
			                                              		остаткиАПToolStripMenuItem
			                                              	});
			еГАИСToolStripMenuItem.Name = "еГАИСToolStripMenuItem";
			еГАИСToolStripMenuItem.Size = new Size(52, 20);
			еГАИСToolStripMenuItem.Text = "ЕГАИС";
			// входящиеТТНToolStripMenuItem
			входящиеТТНToolStripMenuItem.Enabled = false;
			входящиеТТНToolStripMenuItem.Name = "входящиеТТНToolStripMenuItem";
			входящиеТТНToolStripMenuItem.Size = new Size(152, 22);
			входящиеТТНToolStripMenuItem.Text = "ТТН";
			входящиеТТНToolStripMenuItem.Click += входящиеТТНToolStripMenuItem_Click;
			// справочникиToolStripMenuItem
			справочникиToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                                    	{
			                                                    		организацийToolStripMenuItem,
			                                                    		алкогольнойПродукцииToolStripMenuItem,
			                                                    		видовПродукцииToolStripMenuItem
			                                                    	});
			справочникиToolStripMenuItem.Enabled = false;
			справочникиToolStripMenuItem.Name = "справочникиToolStripMenuItem";
			справочникиToolStripMenuItem.Size = new Size(152, 22);
			справочникиToolStripMenuItem.Text = "Справочники";
			// организацийToolStripMenuItem
			организацийToolStripMenuItem.Name = "организацийToolStripMenuItem";
			организацийToolStripMenuItem.Size = new Size(198, 22);
			организацийToolStripMenuItem.Text = "Организации";
			организацийToolStripMenuItem.Click += организацийToolStripMenuItem_Click;
			// алкогольнойПродукцииToolStripMenuItem
			алкогольнойПродукцииToolStripMenuItem.Name = "алкогольнойПродукцииToolStripMenuItem";
			алкогольнойПродукцииToolStripMenuItem.Size = new Size(198, 22);
			алкогольнойПродукцииToolStripMenuItem.Text = "Алкогольная продукция";
			алкогольнойПродукцииToolStripMenuItem.Click += алкогольнойПродукцииToolStripMenuItem_Click;
			// видовПродукцииToolStripMenuItem
			видовПродукцииToolStripMenuItem.Name = "видовПродукцииToolStripMenuItem";
			видовПродукцииToolStripMenuItem.Size = new Size(198, 22);
			видовПродукцииToolStripMenuItem.Text = "Виды продукции";
			видовПродукцииToolStripMenuItem.Click += видовПродукцииToolStripMenuItem_Click;
			// остаткиАПToolStripMenuItem
			остаткиАПToolStripMenuItem.Enabled = false;
			остаткиАПToolStripMenuItem.Name = "остаткиАПToolStripMenuItem";
			остаткиАПToolStripMenuItem.Size = new Size(152, 22);
			остаткиАПToolStripMenuItem.Text = "Остатки АП";
			остаткиАПToolStripMenuItem.Click += остаткиАПToolStripMenuItem_Click;
			// отчетыToolStripMenuItem1
			отчетыToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[]
			                                                	{
			                                                		статистикаПродажToolStripMenuItem, пустоНахToolStripMenuItem,
			                                                		статистикаПоККТToolStripMenuItem, остаткиТоваровToolStripMenuItem
			                                                	});
			отчетыToolStripMenuItem1.Enabled = false;
			отчетыToolStripMenuItem1.Name = "отчетыToolStripMenuItem1";
			отчетыToolStripMenuItem1.Size = new Size(59, 20);
			отчетыToolStripMenuItem1.Text = "Отчеты";
			// статистикаПродажToolStripMenuItem
			статистикаПродажToolStripMenuItem.Name = "статистикаПродажToolStripMenuItem";
			статистикаПродажToolStripMenuItem.Size = new Size(172, 22);
			статистикаПродажToolStripMenuItem.Text = "Продажи товаров";
			статистикаПродажToolStripMenuItem.Click += статистикаПродажToolStripMenuItem_Click;
			// пустоНахToolStripMenuItem
			пустоНахToolStripMenuItem.Name = "пустоНахToolStripMenuItem";
			пустоНахToolStripMenuItem.Size = new Size(172, 22);
			пустоНахToolStripMenuItem.Text = "Кассовые чеки";
			пустоНахToolStripMenuItem.Click += пустоНахToolStripMenuItem_Click;
			// статистикаПоККТToolStripMenuItem
			статистикаПоККТToolStripMenuItem.Name = "статистикаПоККТToolStripMenuItem";
			статистикаПоККТToolStripMenuItem.Size = new Size(172, 22);
			статистикаПоККТToolStripMenuItem.Text = "Статистика по ККТ";
			статистикаПоККТToolStripMenuItem.Click += статистикаПоККТToolStripMenuItem_Click;
			// остаткиТоваровToolStripMenuItem
			остаткиТоваровToolStripMenuItem.Name = "остаткиТоваровToolStripMenuItem";
			остаткиТоваровToolStripMenuItem.Size = new Size(172, 22);
			остаткиТоваровToolStripMenuItem.Text = "Остатки товаров";
			остаткиТоваровToolStripMenuItem.Click += остаткиТоваровToolStripMenuItem_Click;
			// настройкиToolStripMenuItem
			настройкиToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                                  	{
			                                                  		кассыToolStripMenuItem, кассовыйСерверToolStripMenuItem,
			                                                  		toolStripSeparator2, еГАИСToolStripMenuItem1,
			                                                  		реквизитыФСРАРToolStripMenuItem, toolStripSeparator3,
			                                                  		списаниеОстатковToolStripMenuItem, парольПользователяToolStripMenuItem
			                                                  	});
			настройкиToolStripMenuItem.Enabled = false;
			настройкиToolStripMenuItem.Name = "настройкиToolStripMenuItem";
			настройкиToolStripMenuItem.Size = new Size(73, 20);
			настройкиToolStripMenuItem.Text = "Настройки";
			// кассыToolStripMenuItem
			кассыToolStripMenuItem.Name = "кассыToolStripMenuItem";
			кассыToolStripMenuItem.Size = new Size(185, 22);
			кассыToolStripMenuItem.Text = "Список ККТ";
			кассыToolStripMenuItem.Click += кассыToolStripMenuItem_Click;
			// кассовыйСерверToolStripMenuItem
			кассовыйСерверToolStripMenuItem.Name = "кассовыйСерверToolStripMenuItem";
			кассовыйСерверToolStripMenuItem.Size = new Size(185, 22);
			кассовыйСерверToolStripMenuItem.Text = "Кассовый сервер";
			кассовыйСерверToolStripMenuItem.Click += кассовыйСерверToolStripMenuItem_Click;
			// toolStripSeparator2
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(182, 6);
			// еГАИСToolStripMenuItem1
			еГАИСToolStripMenuItem1.Name = "еГАИСToolStripMenuItem1";
			еГАИСToolStripMenuItem1.Size = new Size(185, 22);
			еГАИСToolStripMenuItem1.Text = "Подключение к УТМ";
			еГАИСToolStripMenuItem1.Click += еГАИСToolStripMenuItem1_Click;
			// реквизитыФСРАРToolStripMenuItem
			реквизитыФСРАРToolStripMenuItem.Name = "реквизитыФСРАРToolStripMenuItem";
			реквизитыФСРАРToolStripMenuItem.Size = new Size(185, 22);
			реквизитыФСРАРToolStripMenuItem.Text = "Реквизиты в ФСРАР";
			реквизитыФСРАРToolStripMenuItem.Click += реквизитыФСРАРToolStripMenuItem_Click;
			// toolStripSeparator3
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(182, 6);
			// списаниеОстатковToolStripMenuItem
			списаниеОстатковToolStripMenuItem.Name = "списаниеОстатковToolStripMenuItem";
			списаниеОстатковToolStripMenuItem.Size = new Size(185, 22);
			списаниеОстатковToolStripMenuItem.Text = "Списание остатков";
			списаниеОстатковToolStripMenuItem.Visible = false;
			списаниеОстатковToolStripMenuItem.Click += списаниеОстатковToolStripMenuItem_Click;
			// парольПользователяToolStripMenuItem
			парольПользователяToolStripMenuItem.Name = "парольПользователяToolStripMenuItem";
			парольПользователяToolStripMenuItem.Size = new Size(185, 22);
			парольПользователяToolStripMenuItem.Text = "Пароль пользователя";
			парольПользователяToolStripMenuItem.Click += парольПользователяToolStripMenuItem_Click;
			// окнаToolStripMenuItem
			окнаToolStripMenuItem.Enabled = false;
			окнаToolStripMenuItem.Name = "окнаToolStripMenuItem";
			окнаToolStripMenuItem.Size = new Size(45, 20);
			окнаToolStripMenuItem.Text = "Окна";
			// помощьToolStripMenuItem
			помощьToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
			                                               	{
			                                               		документацияToolStripMenuItem, оПрограммеToolStripMenuItem,
			                                               		оРазработчикеToolStripMenuItem
			                                               	});
			помощьToolStripMenuItem.Enabled = false;
			помощьToolStripMenuItem.Name = "помощьToolStripMenuItem";
			помощьToolStripMenuItem.Size = new Size(59, 20);
			помощьToolStripMenuItem.Text = "Помощь";
			// документацияToolStripMenuItem
			документацияToolStripMenuItem.Name = "документацияToolStripMenuItem";
			документацияToolStripMenuItem.Size = new Size(156, 22);
			документацияToolStripMenuItem.Text = "Документация";
			документацияToolStripMenuItem.Click += документацияToolStripMenuItem_Click;
			// оПрограммеToolStripMenuItem
			оПрограммеToolStripMenuItem.Name = "оПрограммеToolStripMenuItem";
			оПрограммеToolStripMenuItem.Size = new Size(156, 22);
			оПрограммеToolStripMenuItem.Text = "О программе";
			оПрограммеToolStripMenuItem.Click += оПрограммеToolStripMenuItem_Click;
			// оРазработчикеToolStripMenuItem
			оРазработчикеToolStripMenuItem.Name = "оРазработчикеToolStripMenuItem";
			оРазработчикеToolStripMenuItem.Size = new Size(156, 22);
			оРазработчикеToolStripMenuItem.Text = "О разработчике";
			оРазработчикеToolStripMenuItem.Click += оРазработчикеToolStripMenuItem_Click;
			// MainWindow
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(784, 413);
			Controls.Add(statusStrip1);
			Controls.Add(menuStrip1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			IsMdiContainer = true;
			Name = "MainWindow";
			Text = "CalvaRa. Менеджер";
			WindowState = FormWindowState.Maximized;
			FormClosing += MainWindow_FormClosing;
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		#region Constructions

		/// <summary>
		/// Runs the whole start-up sequence in a fixed order. An exception at any step skips the
		/// remaining steps, so menus keep their designer state and the server is not launched if,
		/// for example, CheckDB throws.
		/// </summary>
		public MainWindow()
		{
			try
			{
				// Must come first, because UpdateMenu and LaunchServer below write to menu items
				// that only exist after this call.
				InitializeComponent();

				// Set before anything else so that a launch at start-up stays silent on success;
				// LaunchServer clears it in every path, so only this first call skips the "server
				// started" message.
				LaunchServerFirstCall = true;

				// The database is checked, and created if missing, before either worker is
				// started.
				CheckDB();

				LoadSettings();
				
				// The alcohol-tracking link worker and the general worker are started on
				// thread-pool threads through BeginInvoke and never joined. They get the settings
				// and requisites loaded just above, so LoadSettings must run before this point.
				Action<UTMSettings, Requisites> UTMRun = UTMWorker.Run;
				UTMRun.BeginInvoke(UTMSettings, Requisites, null, null);

				Action worker = Worker.Work;
				// Worker.Work takes no arguments and is started the same way; the constructor does
				// not wait for either delegate to finish.
				worker.BeginInvoke(null, null);

				// The login dialog is shown from the constructor, before the main window appears.
				// Whatever it returns, the server is still launched below; LogOn only decides
				// which menus are enabled.
				if (new LoginForm(CurrentUser).ShowDialog() == DialogResult.OK)
				{
					LogOn = true;
				}

				// UpdateMenu must come after LogOn is set, because it copies that flag onto every
				// top-level menu except the program menu.
				UpdateMenu();
				// Only the success message is suppressed at start-up; the empty-IP and start-error
				// message boxes can still appear before the window is shown.
				LaunchServer();
			}
			catch (Exception e)
			{
				// Only the message is shown and the constructor then returns normally, so the form
				// object is still created with whatever state was reached.
				MessageBox.Show(e.Message);
			}
		}
		#endregion

		#region Private Properties

		/// <summary>
		/// Настройки УТМ.
		/// </summary>
		private UTMSettings UTMSettings{ get; set; }

		/// <summary>
		/// Текущий пользователь.
		/// </summary>
		private User CurrentUser{ get; set; }

		/// <summary>
		/// Реквизиты.
		/// </summary>
		private Requisites Requisites{ get; set; }

		/// <summary>
		/// Настройки сервера.
		/// </summary>
		private TCPServerSettings ServerSettings{ get; set; }

		/// <summary>
		/// Настройки списания остатков.
		/// </summary>
		private RemainsSettings RemainsSettings{ get; set; }

		/// <summary>
		/// TCP сервер.
		/// </summary>
		private TCPServer Server{ get; set; }

		/// <summary>
		/// Флаг входа пользователя.
		/// </summary>
		private bool LogOn{ get; set; }

		/// <summary>
		/// Флаг первого запуска сервера.
		/// </summary>
		private bool LaunchServerFirstCall { get; set; }

		#endregion

		#region Private Methods

		/// <summary>
		/// Проверяет наличие и целостность БД.
		/// </summary>
		void CheckDB()
		{
			// A failed check creates a fresh database and seeds it with the alcohol types read
			// from Paths.AlcoholTypes, then tells the user.
			if (!DBaseUtility.CheckDBase())
			{
				DBaseUtility.CreateDBase();

				// If reading this file throws, the exception reaches the constructor's catch after
				// the database was created, so the notice below and LoadSettings are both skipped.
				List<AlcoholType> types = AlcTypesReader.Read(Paths.AlcoholTypes);
				DBaseUtility.AddAlcoholType(types);

				MessageBox.Show(@"База данных не была найдена при старте ПО. Создана новая БД.", @"Внимание",
				                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Запускает сервер.
		/// </summary>
		void LaunchServer()
		{
			// An empty IP is the state LoadSettings leaves when no local address was found. The
			// caption is set to the start action so the user can retry after editing the server
			// settings.
			if (String.IsNullOrEmpty(ServerSettings.IP))
			{
				остановитьToolStripMenuItem.Text = @"Запустить сервер";
				MessageBox.Show(@"Внимание! Не получен локальный IP адрес компьютера. Запуск кассового сервера невозможен!",
				                @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// The early return skips the try/finally below, so the first-call flag must be
				// cleared here as well.
				LaunchServerFirstCall = false;
				return;
			}

			try
			{
				// The server is built from the current settings at each launch, so a changed IP or
				// port takes effect at the next start.
				Server = new TCPServer(ServerSettings.IP, ServerSettings.Port);

				// If Start throws, Server still refers to the new instance, so the next toggle
				// finds it non-null and branches on its IsRunning.
				Server.Start();
				остановитьToolStripMenuItem.Text = @"Остановить сервер";

				// The confirmation appears only when the user starts the server by hand; a launch
				// at start-up stays quiet.
				if (!LaunchServerFirstCall)
				{
					MessageBox.Show(@"Кассовый сервер запущен.", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception e)
			{
				остановитьToolStripMenuItem.Text = @"Запустить сервер";
				MessageBox.Show(string.Format(@"Во время запуска кассового сервера произошла ошибка. {0}", e.Message),
				                @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// The return still runs the finally block, so the first-call flag is cleared on
				// failure too.
				return;
			}
			finally
			{
				LaunchServerFirstCall = false;
			}
		}


		/// <summary>
		/// Останавливает сервер.
		/// </summary>
		void StopServer()
		{
			// With no server ever created there is nothing to stop, and no message is shown.
			if (Server != null)
			{
				// The caption is switched before Stop is called. The Server object is kept after
				// stopping, so the next toggle sees it and checks IsRunning before relaunching.
				остановитьToolStripMenuItem.Text = @"Запустить сервер";
				Server.Stop();
				MessageBox.Show(@"Кассовый сервер остановлен.", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Загружает сохраненные настройки.
		/// </summary>
		void LoadSettings()
		{
			// Each settings type is loaded on its own. Deserialize fills Serializer<T>.Instance,
			// and an exception falls back to a value for that type alone, so one unreadable file
			// does not affect the others.
			try
			{
				Serializer<UTMSettings>.Deserialize();
				UTMSettings = Serializer<UTMSettings>.Instance;
			}
			catch
			{
				// The fallback is not written back, so the file is tried again at the next start.
				UTMSettings = UTMSettings.Default;
			}

			try
			{
				Serializer<User>.Deserialize();
				CurrentUser = Serializer<User>.Instance;
			}
			catch
			{
				// This object is also the one passed to the login dialog and changed by the
				// password handler.
				CurrentUser = User.Default;
			}

			try
			{
				Serializer<Requisites>.Deserialize();
				Requisites = Serializer<Requisites>.Instance;
			}
			catch
			{
				// An empty instance is used here rather than a Default value.
				Requisites = new Requisites();
			}

			try
			{
				Serializer<TCPServerSettings>.Deserialize();
				ServerSettings = Serializer<TCPServerSettings>.Instance;
			}
			catch
			{
				// Only the server settings are written back to disk when they fall back to
				// defaults. The local IP and port 7777 become the saved defaults. If the IP cannot
				// be found, nothing is saved and the IP stays empty, which LaunchServer checks
				// for.
				ServerSettings = new TCPServerSettings();

				try
				{
					// If the address lookup throws, Port is not set either, because its assignment
					// comes after this line.
					ServerSettings.IP = IPAddressHelper.GetLocalIPAddress();
					ServerSettings.Port = 7777;

					// Instance is set before Serialize, the same order every save in this class
					// uses.
					Serializer<TCPServerSettings>.Instance = ServerSettings;
					Serializer<TCPServerSettings>.Serialize();
				}
				catch
				{
					// Если не получилось узнать адресс, то ничего не устанавливается.
				}
			}

			try
			{
				Serializer<RemainsSettings>.Deserialize();
				RemainsSettings = Serializer<RemainsSettings>.Instance;
			}
			catch
			{
				// The priority list is created empty rather than left null, so code that reads
				// Priority can loop over it without a null check.
				RemainsSettings = new RemainsSettings
				                  	{
				                  		Priority = new List<int>()
				                  	};
			}
		}

		/// <summary>
		/// Обновляет меню.
		/// </summary>
		void UpdateMenu()
		{
			// The chained assignment gives the same LogOn value to seven top-level menus and to
			// two items of the program menu: server start/stop and update check. When logged out,
			// only login and exit stay usable.
			остановитьToolStripMenuItem.Enabled =
				проверкаОбновленийToolStripMenuItem.Enabled =
				отчетыToolStripMenuItem.Enabled = операцииToolStripMenuItem.Enabled = еГАИСToolStripMenuItem.Enabled =
				                                                                      отчетыToolStripMenuItem1.Enabled = настройкиToolStripMenuItem.Enabled =
				                                                                                                         окнаToolStripMenuItem.Enabled =
				                                                                                                         помощьToolStripMenuItem.Enabled = LogOn;

			if (LogOn)
			{
				toolStripMenuItem2.Text = @"Выйти";
				toolStripStatusLabel1.Text = CurrentUser.Name;
			}
			else
			{
				toolStripMenuItem2.Text = @"Войти";
				toolStripStatusLabel1.Text = @"Вход не выполнен";
			}
		}

		/// <summary>
		/// Opens a window as an MDI child inside the main form, so it is listed in the window menu
		/// set in MdiWindowListItem.
		/// </summary>
		void ShowChild(Form window)
		{
			window.MdiParent = this;
			// Show is modeless, so each click creates and opens a new child instance; an already
			// open window of the same kind is not reused.
			window.Show();
		}

		#endregion

		#region Control Events

		/// <summary>
		/// The session is toggled on LogOn. Logging out asks for confirmation, and logging in
		/// reopens the login dialog with the same CurrentUser. UpdateMenu runs only when the state
		/// actually changes, so a refused confirmation or a cancelled login leaves the menus as
		/// they were.
		/// </summary>
		private void toolStripMenuItem2_Click(object sender, EventArgs e)
		{
			if (LogOn)
			{
				if (MessageBox.Show(@"Вы действительно хотите завершить сеанс?", @"Внимание!", MessageBoxButtons.YesNo,
				                    MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Logging out only locks the menus; the till server keeps running.
					LogOn = false;

					UpdateMenu();
				}
			}
			else
			{
				if (new LoginForm(CurrentUser).ShowDialog() == DialogResult.OK)
				{
					LogOn = true;

					UpdateMenu();
				}
			}
		}

		private void выходToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void товарыToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new GoodsWindow());
		}

		private void складыToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new StoresWindow());
		}

		/// <summary>
		/// Every close path, including the exit menu item, goes through this confirmation.
		/// </summary>
		private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (MessageBox.Show(@"Вы действительно хотите выйти из программы?", @"Внимание!", MessageBoxButtons.YesNo,
			                    MessageBoxIcon.Question) == DialogResult.No)
			{
				// On confirmation the form closes; this handler does not stop the server or the
				// workers.
				e.Cancel = true;
			}
		}

		private void группыТоваровToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new GroupsWindow());
		}

		private void кассыToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new CashRegistersWindow());
		}

		private void документацияToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Existence is checked first so a missing file gets its own message. Process.Start
				// opens the file with its associated program, and any error from that goes to the
				// catch.
				if (File.Exists(Paths.Documentation))
				{
					System.Diagnostics.Process.Start(Paths.Documentation);
				}
				else
				{
					MessageBox.Show(@"Файл с документацией не найден!", @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(@"Во время поптыки открыть файл с документацией произошла ошибка. " + ex.Message, @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void оПрограммеToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The about, developer and update forms open as modal dialogs rather than MDI
			// children, so they are not listed in the window menu and block the main window until
			// closed.
			new AboutProgramm().ShowDialog();
		}

		private void оРазработчикеToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new AboutDeveloper().ShowDialog();
		}

		private void проверкаОбновленийToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new UpdateFrom().ShowDialog();
		}

		private void еГАИСToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				// The form gets the current settings object, and the property is replaced with
				// form.Settings only when the dialog returns OK.
				var form = new UTMSettingsForm(UTMSettings);
				if (form.ShowDialog() == DialogResult.OK)
				{
					// The new settings are saved to disk and passed to the running worker. Without
					// SetUTMSettings the background link would keep the old values until restart.
					Serializer<UTMSettings>.Instance = UTMSettings = form.Settings;
					Serializer<UTMSettings>.Serialize();

					UTMWorker.SetUTMSettings(UTMSettings);
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время изменения настроек произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void парольПользователяToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog supplies only the new password; this handler does not compare it with
				// the old one.
				UserPasswordForm form = new UserPasswordForm();
				if (form.ShowDialog() == DialogResult.OK)
				{
					// The password is changed on the shared CurrentUser object, which is the same
					// instance the login form gets, and then saved.
					CurrentUser.Password = form.Password;

					Serializer<User>.Instance = CurrentUser;
					Serializer<User>.Serialize();
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время изменения пароля пользователя произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void реквизитыФСРАРToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				var form = new RequisitesForm(Requisites);
				if (form.ShowDialog() == DialogResult.OK)
				{
					Serializer<Requisites>.Instance = Requisites = form.Settings;
					Serializer<Requisites>.Serialize();

					// Same as for the link settings: the running worker gets the new requisites
					// right away.
					UTMWorker.SetRequisites(Requisites);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время задания реквизитов произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void организацийToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// These windows receive the UTM settings and requisites that are current at the moment
			// they are opened.
			ShowChild(new OrganizationsWindow(UTMSettings, Requisites));
		}

		private void алкогольнойПродукцииToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new ProductsWindow(UTMSettings, Requisites));
		}

		/// <summary>
		/// Only shows a notice; the item is disabled in InitializeComponent and UpdateMenu does not
		/// enable it.
		/// </summary>
		private void входящиеТТНToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MessageBox.Show(@"Скоро будет сделано! Вот те крест!");
		}

		private void видовПродукцииToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new AlcoholTypeWindow());
		}

		/// <summary>
		/// Export flow shared by the four export handlers. The user picks a target starting in the
		/// current directory, every row is formatted by CSVParser one per line, and the text is
		/// written as UTF-8 in one call, which overwrites an existing file.
		/// </summary>
		private void складыToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.FileName = @"Stores.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// Stores are read only after the dialog returns OK and are written in the
					// order GetAll returns them.
					var stores = new StoreProvider().GetAll();
					var builder = new StringBuilder();

					foreach (var store in stores)
					{
						builder.AppendLine(CSVParser.StoreToCSV(store));
					}

					// AppendLine ends every row, the last one included, with a newline, and
					// Encoding.UTF8 puts a byte order mark at the start of the file.
					File.WriteAllText(dialog.FileName, builder.ToString(), Encoding.UTF8);

					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void группыToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.FileName = @"Groups.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					// Groups are written in GroupId order. This fixes the order of rows in the
					// file.
					var groups = new GroupProvider().GetAll().OrderBy(x => x.GroupId).ToList();
					var builder = new StringBuilder();

					foreach (var group in groups)
					{
						builder.AppendLine(CSVParser.GroupToCSV(group));
					}

					File.WriteAllText(dialog.FileName, builder.ToString(), Encoding.UTF8);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void товарыToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				// Goods are read before the dialog, so the file reflects the data as it was when
				// the item was clicked; the remains export below does the same.
				var goods = new GoodsProvider().GetAll();

				// Goods and remains are checked for an empty set before the file dialog is shown.
				// Stores and groups are exported even when empty, which produces an empty file.
				if (goods.Count == 0)
				{
					MessageBox.Show(@"Товары отсутствуют. Экспорт не возможен!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.FileName = @"Goods.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					var builder = new StringBuilder();

					foreach (var good in goods)
					{
						builder.AppendLine(CSVParser.GoodsToCSV(good));
					}

					File.WriteAllText(dialog.FileName, builder.ToString(), Encoding.UTF8);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void остаткиToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				var remains = new RemainsProvider().GetAll();

				if (remains.Count == 0)
				{
					MessageBox.Show(@"Остатки отсутствуют. Экспорт не возможен!", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.FileName = @"Remains.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					var builder = new StringBuilder();

					foreach (var remain in remains)
					{
						builder.AppendLine(CSVParser.RemainsToCSV(remain));
					}

					File.WriteAllText(dialog.FileName, builder.ToString(), Encoding.UTF8);
					MessageBox.Show(@"Экспорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время экспорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// This single item toggles the server: it starts it when there is no server or the server
		/// is not running, and stops it otherwise.
		/// </summary>
		private void остановитьToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Server == null)
			{
				LaunchServer();
			}
			else
			{
				if (Server.IsRunning)
				{
					StopServer();
				}
				else
				{
					LaunchServer();
				}
			}
		}

		private void складыToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			try
			{
				// Stores are replaced only when no stock is held. Otherwise the existing remains
				// would point at stores that are being replaced.
				if (!new RemainsProvider().IsEmptyRemains())
				{
					MessageBox.Show(@"Импорт справочника складов невозможен - на текущих складах имеются остатки.", @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				// Import flow shared by the four import handlers: a precondition on existing data,
				// a file choice, a full parse into a list, an optional structure check, then one
				// ImportFacade call.
				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{

					List<Store> stores = new List<Store>();

					// The import reads plain comma-separated fields. The whole file is parsed into
					// memory before anything is written, so a bad row aborts the import before the
					// database is touched.
					using (TextFieldParser parser = new TextFieldParser(dialog.FileName))
					{

						// Only commas split fields; TextFieldParser still honours quoted fields by
						// default, so a quoted value may contain commas.
						parser.TextFieldType = FieldType.Delimited;
						parser.SetDelimiters(",");

						while (!parser.EndOfData)
						{
							//Process row
							var fields = parser.ReadFields();

							Store store = CSVParser.CSVToStore(fields);

							stores.Add(store);
						}
					}

					// Exactly one store must be marked as default. Zero or more than one rejects
					// the whole file.
					if (stores.Count(x => x.IsDefault) != 1)
					{
						// For example, defaults of true, false, false pass, while true, true,
						// false or all false reach this throw.
						throw new CalvaRaException(@"Неверная структура справочника складов!");
					}

					ImportFacade.ImportStores(stores);

					MessageBox.Show(@"Импорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (CalvaRaException ex)
			{
				// Messages from CalvaRaException, such as the structure checks above, are shown as
				// they are; any other exception gets the generic import prefix in the next catch.
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время импорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void группыToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				// Groups may be replaced only while the goods list is empty, since goods belong to
				// groups.
				if (!new GoodsProvider().IsEmptyHandbook())
				{
					MessageBox.Show(@"Импорт справочника групп товаров невозможен - справочник товаров не пуст!", @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					List<Group> groups = new List<Group>();

					using (TextFieldParser parser = new TextFieldParser(dialog.FileName))
					{

						parser.TextFieldType = FieldType.Delimited;
						parser.SetDelimiters(",");

						while (!parser.EndOfData)
						{
							//Process row
							var fields = parser.ReadFields();

							Group group = CSVParser.CSVToGroup(fields);

							groups.Add(group);
						}
					}

					// The group tree must have exactly one root, meaning one row with no parent
					// group.
					if (groups.Count(x => x.ParentGroup == null) != 1)
					{
						// For example, three rows whose parents are none, A and A pass, while
						// none, none and A fail here.
						throw new CalvaRaException(@"Неверная структура справочника групп товаров!");
					}

					// Groups are passed in file order; unlike the group export, nothing is sorted
					// here.
					ImportFacade.ImportGroups(groups);

					MessageBox.Show(@"Импорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

				}
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время импорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void товарыToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			try
			{
				// As with stores, goods may not be replaced while stock exists.
				if (!new RemainsProvider().IsEmptyRemains())
				{
					MessageBox.Show(@"Импорт справочника товаров невозможен - на складах имеются остатки.", @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}

				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					List<Goods> goods = new List<Goods>();

					using (TextFieldParser parser = new TextFieldParser(dialog.FileName))
					{

						parser.TextFieldType = FieldType.Delimited;
						parser.SetDelimiters(",");

						while (!parser.EndOfData)
						{
							//Process row
							var fields = parser.ReadFields();

							Goods good = CSVParser.CSVToGoods(fields);

							goods.Add(good);
						}
					}

					// No structure check runs on goods before the import, unlike stores and
					// groups.
					ImportFacade.ImportGoods(goods);

					MessageBox.Show(@"Импорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время импорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void остаткиToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			try
			{
				// Unlike the other imports, existing remains do not block this one. The user is
				// asked to confirm, and the import overwrites those remains.
				if (!new RemainsProvider().IsEmptyRemains() && MessageBox.Show(@"В текущей базе имеются остатки. Операция импорта их онулирует. Продолжить?", @"Внимание!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				{
					return;
				}

				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Filter = @"Excel (*.csv) | *.csv";
				dialog.InitialDirectory = Environment.CurrentDirectory;

				// Answering Yes and then cancelling this dialog leaves existing remains unchanged,
				// because nothing is written before a file is chosen.
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					List<Remains> remains = new List<Remains>();

					using (TextFieldParser parser = new TextFieldParser(dialog.FileName))
					{

						parser.TextFieldType = FieldType.Delimited;
						parser.SetDelimiters(",");

						while (!parser.EndOfData)
						{
							//Process row
							var fields = parser.ReadFields();

							Remains remain = CSVParser.CSVToRemains(fields);

							remains.Add(remain);
						}
					}

					ImportFacade.ImportRemains(remains);

					MessageBox.Show(@"Импорт успешно выполнен", @"Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
			catch (CalvaRaException ex)
			{
				MessageBox.Show(ex.Message, @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время импорта произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void кассовыйСерверToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The form gets the current server settings; only an OK result replaces and saves
				// them.
				var form = new TCPServerSettingsForm(ServerSettings);

				if (form.ShowDialog() == DialogResult.OK)
				{
					// The new settings are saved but not applied to the running server; the
					// message asks the user to stop and start it.
					Serializer<TCPServerSettings>.Instance = ServerSettings = form.Settings;
					Serializer<TCPServerSettings>.Serialize();

					MessageBox.Show(@"Настройки сервера изменены! Чтобы новые настройки вступили в силу, необходимо выполнить Остановку/Запуск кассового сервера.", @"Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(@"Во время изменения настроек произошла ошибка. {0}", ex.Message), @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion

		private void пустоНахToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Handler of the item captioned Кассовые чеки in the Отчеты menu; it opens the checks
			// window as an MDI child.
			ShowChild(new ChecksWindow());
		}

		private void остаткиТоваровToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new RemainsWindow());
		}

		private void статистикаПоККТToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new CashregisterStatisitcWindow());
		}

		private void статистикаПродажToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowChild(new SalesWindow());
		}

		/// <summary>
		/// Only shows a notice; this item is disabled in InitializeComponent and UpdateMenu does
		/// not change it.
		/// </summary>
		private void остаткиАПToolStripMenuItem_Click(object sender, EventArgs e)
		{
			MessageBox.Show(@"Скоро будет сделано! Вот те крест!");
		}

		private void кассовыеЧекиToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Both clearing items open modal forms and ignore the dialog result.
			new DeleteChecksForm().ShowDialog();
		}

		private void остаткиТоваровToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			new DeleteRemainsForm().ShowDialog();
		}

		private void списаниеОстатковToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The form gets the current remains settings, whose Priority list is never null
				// after LoadSettings.
				var form = new RemainsForm(RemainsSettings);

				if (form.ShowDialog() == DialogResult.OK)
				{
					// The new settings are kept in the property and on disk only; this class
					// passes them to no worker.
					Serializer<RemainsSettings>.Instance = RemainsSettings = form.Settings;
					Serializer<RemainsSettings>.Serialize();
				}
			}
			catch (Exception ex)
			{
				// Unlike the other handlers, this one shows the full exception text rather than
				// just its message.
				MessageBox.Show(string.Format(@"Во время сохранения настроек произошла ошибка. {0}", ex), @"Ошибка!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void импортДокументаToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Only shows a notice; the item that raises it is hidden in InitializeComponent.
			MessageBox.Show(@"Скоро будет сделано! Вот те крест!");
		}
	}
}
