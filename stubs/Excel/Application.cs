// Stand-in for Excel, which can't run here: a plain managed Application for ExportFacade, which
// creates one hidden instance per export. Nothing is started; workbooks live in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Приложение Excel (заменитель): хранит открытые книги в памяти
    /// </summary>
    public class Application
    {
        private readonly WorkbookCollection workbooks;

        public Application()
        {
            workbooks = new WorkbookCollection(this);
        }

        /// <summary>
        /// Видимость окна; заменитель окна не показывает и только запоминает значение
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Открытые книги
        /// </summary>
        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>
        /// Листы активной (последней добавленной) книги
        /// </summary>
        public Sheets Worksheets
        {
            get
            {
                Workbook active = workbooks.Active;
                if (active == null)
                    throw new InvalidOperationException("Нет открытой книги Excel");
                return active.Sheets;
            }
        }

        /// <summary>
        /// Завершает приложение: закрывает все открытые книги без сохранения
        /// </summary>
        public void Quit()
        {
            while (workbooks.Active != null)
                workbooks.Active.Close(null, null, null);
        }
    }

    /// <summary>
    /// Книги приложения; Add создаёт новую пустую книгу с одним листом
    /// </summary>
    public class WorkbookCollection : Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> items = new List<Workbook>();

        public WorkbookCollection(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// Последняя добавленная и ещё не закрытая книга
        /// </summary>
        public Workbook Active
        {
            get { return items.Count == 0 ? null : items[items.Count - 1]; }
        }

        /// <summary>
        /// Создаёт пустую книгу; шаблон не поддерживается и пропускается
        /// </summary>
        public Workbook Add(object Template = null)
        {
            Workbook workbook = new Workbook(this);
            items.Add(workbook);
            return workbook;
        }

        internal void Remove(Workbook workbook)
        {
            items.Remove(workbook);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
