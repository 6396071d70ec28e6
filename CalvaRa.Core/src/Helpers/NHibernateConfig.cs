namespace CalvaRa.Core.Helpers
{
    /// <summary>
    /// The session factory is built once, on first use, from hibernate.cfg.xml; a configuration
    /// error surfaces as a type initializer failure on every later call.
    /// </summary>
    public static class NHibernateConfig
    {

        static NHibernateConfig()
        {
            var configuration = new NHibernate.Cfg.Configuration(); // конфигурация
            configuration.Configure();                               // конфигурируем NHibernate в соответствии с файлом hibernate.cfg.xml
                       
            Factory = configuration.BuildSessionFactory();           // создаем фабрику
        }


        private static NHibernate.ISessionFactory Factory { get; set; }


        /// <summary>
        /// Получить новую сессию
        /// </summary>
        /// <returns>Новая сессия</returns>
        public static NHibernate.ISession GetNewSession()
        {
            return Factory.OpenSession();
        }
    }
}
