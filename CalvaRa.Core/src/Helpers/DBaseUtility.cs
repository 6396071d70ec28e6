/*
 * Creates and checks the local SQLite database file at Paths.DBase. CreateDBase deletes any
 * existing file and creates an empty one. It then runs every CREATE TABLE statement in Tables and
 * every seed INSERT in Scripts, each through its own short-lived connection. CheckDBase counts the
 * database as usable only if the file exists and the AlcoholType table, read through NHibernate,
 * has at least one row. AddAlcoholType is the method that fills that table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalvaRa.Helper;
using System.Data.SQLite;
using CalvaRa.Core.Model;

namespace CalvaRa.Core.Helpers
{
    public static class DBaseUtility
    {
        #region scripts
        /// <summary>
        /// Each table is listed after the tables its foreign keys reference, for example Goods
        /// after GroupGoods and CheckPosition after Check and Goods. Check is bracketed because
        /// CHECK is an SQL keyword.
        /// </summary>
        static string[] Tables = new string[]{
            //group table
            "CREATE TABLE [GroupGoods] ([GroupId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [ParentGroup] INTEGER, [GroupName] TEXT NOT NULL, [Description] TEXT);",
            //store table
            "CREATE TABLE [Store] ([StoreId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [StoreName] TEXT NOT NULL, [Description] TEXT, [IsDefault] INTEGER NOT NULL);",
            //goods table
            "CREATE TABLE [Goods] ([GoodsId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [GroupId] INTEGER NOT NULL, [Code] TEXT, [Barcode] TEXT, [Vendorcode] TEXT, [GoodsName] TEXT NOT NULL, [Description] TEXT, [Price] DOUBLE NOT NULL, [Tax] INTEGER NOT NULL, [Unit] TEXT, [AlcoholCode] TEXT, [IsDeleted] INTEGER NOT NULL, FOREIGN KEY(GroupId) REFERENCES GroupGoods(GroupId));",
            //remains table
            "CREATE TABLE [Remains] ([RemainsId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [GoodsId] INTEGER NOT NULL, [StoreId] INTEGER NOT NULL, [Count] DOUBLE NOT NULL, [Version] INTEGER NOT NULL, FOREIGN KEY(GoodsId) REFERENCES Goods(GoodsId), FOREIGN KEY(StoreId) REFERENCES Store(StoreId), CONSTRAINT remains_unique UNIQUE (GoodsId, StoreId));",
            //cashregister table
            "CREATE TABLE [CashRegister] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [Type] INTEGER NOT NULL, [FactoryNumber] TEXT NOT NULL, CONSTRAINT cashregister_unique UNIQUE (FactoryNumber));",
            //organization table
            "CREATE TABLE [Organization] ([OrganizationId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [ClientRegId] TEXT NOT NULL, [KPP] TEXT, [INN] TEXT NOT NULL, [FullName] TEXT, [ShortName] TEXT, [UNP] TEXT, [RNN] TEXT, [State] INTEGER NOT NULL, [CountryCode] INTEGER NOT NULL, [RegionCode] INTEGER NOT NULL, [Address] TEXT);",
            //alcohol product table
            "CREATE TABLE [AlcoholProduct] ([Code] TEXT PRIMARY KEY NOT NULL, [FullName] TEXT, [ShortName] TEXT, [Capacity] TEXT NOT NULL, [Volume] TEXT NOT NULL, [TypeCode] TEXT NOT NULL, [ProducerId] INTEGER, [ImporterId] INTEGER, FOREIGN KEY(ProducerId) REFERENCES Organization(OrganizationId), FOREIGN KEY(ImporterId) REFERENCES Organization(OrganizationId));",
            //alcohol type table
            "CREATE TABLE [AlcoholType] ([Code] TEXT PRIMARY KEY NOT NULL, [TypeName] TEXT NOT NULL);",
            //check table
            "CREATE TABLE [Check] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [FactoryNumber] TEXT NOT NULL, [SessionNumber] INTEGER NOT NULL, [CheckNumber] TEXT NOT NULL, [CheckDate] DATETIME NOT NULL, [Sum] REAL NOT NULL, [PayType] INTEGER NOT NULL, [CalculationType] INTEGER NOT NULL, [Tax] INTEGER NOT NULL, [IsHandle] INTEGER NOT NULL, CONSTRAINT check_unique UNIQUE (FactoryNumber, SessionNumber, CheckNumber), FOREIGN KEY(FactoryNumber) REFERENCES CashRegister(FactoryNumber));",
            //check position table
            "CREATE TABLE [CheckPosition] ([Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, [CheckId] INTEGER NOT NULL, [GoodsId] INTEGER NOT NULL, [Tax] INTEGER NOT NULL, [Price] REAL NOT NULL, [Count] REAL NOT NULL, FOREIGN KEY(CheckId) REFERENCES [Check](Id), FOREIGN KEY(GoodsId) REFERENCES Goods(GoodsId));"
        };

        /// <summary>
        /// Seed rows. The root group has no parent and gets GroupId 1 in the fresh table. A store
        /// is added as the default. A goods row is forced to GoodsId 0 in group 1 and stored with
        /// IsDeleted set to 1, so the remains report skips it.
        /// </summary>
        static string[] Scripts = new string[]{
            // group table
            "INSERT INTO [GroupGoods] ([ParentGroup], [GroupName], [Description]) VALUES (NULL, 'Группы товаров', NULL);",
            // store table
            "INSERT INTO [Store] ([StoreName], [IsDefault]) VALUES ('Основной склад', 1);",
            //item by free price
            "INSERT INTO [Goods] ([GoodsId], [GroupId], [Code], [Barcode], [Vendorcode], [GoodsName], [Description], [Price], [Tax], [Unit], [AlcoholCode], [IsDeleted]) VALUES (0, 1, NULL, NULL, NULL, 'Товар по свободной цене', NULL, 1, 1, 'шт', NULL, 1);",
        };
        #endregion

        #region connection
        public static void CreateDBase()
        {
            // Any existing database is deleted first, so calling this wipes all stored data.
            if (File.Exists(Paths.DBase))
            {
                File.Delete(Paths.DBase);
            }
            SQLiteConnection.CreateFile(Paths.DBase);
            foreach (string sql in Tables)
            {
                ExecuteCommand(sql);
            }
            foreach (string sql in Scripts)
            {
                ExecuteCommand(sql);
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the file is missing or the NHibernate read fails.
        /// An empty AlcoholType table also counts as not ready.
        /// </summary>
        public static bool CheckDBase()
        {
            if (!File.Exists(Paths.DBase))
            {
                return false;
            }

            try
            {
                IList<AlcoholType> alcoholTypeList = new BaseProvider<AlcoholType>().GetAll();
                return alcoholTypeList.Count != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each item is saved in its own session and flush, so a failure partway through leaves the
        /// earlier items stored.
        /// </summary>
        public static void AddAlcoholType(List<AlcoholType> items)
        {
            foreach (AlcoholType item in items)
            {
                new BaseProvider<AlcoholType>().SaveOrUpdate(item);
            }
        }

        /// <summary>
        /// Uses a new connection for each statement, and the connection and command are both
        /// disposed after the single ExecuteNonQuery.
        /// </summary>
        private static void ExecuteCommand(string  commandText)
        {
            using (SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source={0};", Paths.DBase)))
            {
                using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}
