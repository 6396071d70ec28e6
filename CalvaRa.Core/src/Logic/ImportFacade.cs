/*
 * Replaces the whole contents of four SQLite tables (Store, GroupGoods, Goods and Remains) with
 * the lists passed in. Each method opens its own connection to Paths.DBase and starts one
 * transaction. Inside it, the method deletes every row of its table, inserts one row per list item
 * through a parameterized command, and commits. A failure anywhere leaves the transaction
 * uncommitted, so the table keeps its old rows. The methods share no state, and none calls
 * another.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using CalvaRa.Core.Model;
using CalvaRa.Helper;

namespace CalvaRa.Core.Logic
{
    /// <summary>Слой доступа к данным.</summary>
    public static class ImportFacade
    {
         /// <summary>Производит операцию по импорту складов.</summary>
        public static void ImportStores(List<Store> stores)
        {
            // The placeholders @p1–@p4 map to the column list in order, as the trailing comments
            // show. Values reach SQL only through parameters, never by string concatenation.
            const string sqlAdd = "INSERT INTO [Store] ([StoreId], [StoreName], [Description], [IsDefault]) VALUES ("
                       + "@p1, " //StoreId
                       + "@p2, " //StoreName
                       + "@p3, " //Description
                       + "@p4);"; //IsDefault

            // string.Format turns a Paths.DBase of db.sqlite into "Data Source=db.sqlite;".
            using (var sqlCon = new SQLiteConnection(string.Format("Data Source={0};", Paths.DBase)))
            {
                sqlCon.Open();
                // The delete and all inserts run in this one transaction. If any statement throws,
                // the using block disposes the transaction without committing it, the work rolls
                // back, and the table keeps its previous rows.
                using (var tr = sqlCon.BeginTransaction())
                {
                    const string sqlDel = "DELETE FROM Store;";
                    using (var sqlDelCmd = new SQLiteCommand(sqlDel, sqlCon, tr))
                    {
                        // The table is emptied before inserting, so afterwards it holds exactly
                        // the items of the list. An empty list commits an empty table, and a null
                        // list throws at the foreach after the delete, which is then rolled back.
                        sqlDelCmd.ExecuteNonQuery();
                    }

                    foreach (var item in stores)
                    {
                        // A fresh command per item starts with no parameters, so values from the
                        // previous row cannot carry over.
                        using (var cmd = new SQLiteCommand(sqlAdd, sqlCon, tr))
                        {
                            cmd.Parameters.AddWithValue("@p1", item.StoreId);
                            // A null StoreName or Description is stored as an empty string.
                            // IsDefault is stored as an integer, so true becomes 1 and false
                            // becomes 0.
                            cmd.Parameters.AddWithValue("@p2", item.StoreName ?? string.Empty);
                            cmd.Parameters.AddWithValue("@p3", item.Description ?? string.Empty);
                            cmd.Parameters.AddWithValue("@p4", item.IsDefault ? 1 : 0);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Commit makes the delete and every insert permanent together. It runs only
                    // after the loop has finished without an exception.
                    tr.Commit();
                }
            }
        }


         /// <summary>Производит операцию по импорту категорий.</summary>
         public static void ImportGroups(List<Group> groups)
         {
             using (var sqlCon = new SQLiteConnection(string.Format("Data Source={0};", Paths.DBase)))
             {
                 sqlCon.Open();
                 using (var tr = sqlCon.BeginTransaction())
                 {
                     const string sqlDel = "DELETE FROM GroupGoods;";
                     using (var cmdDel = new SQLiteCommand(sqlDel, sqlCon, tr))
                     {
                         cmdDel.ExecuteNonQuery();
                     }
                     // The four placeholders follow the GroupGoods column order: GroupId,
                     // ParentGroup, GroupName, Description.
                     const string sqlAdd = "INSERT INTO [GroupGoods] ([GroupId], [ParentGroup], [GroupName], [Description]) VALUES ("
                                               + "@p1, " //GroupId;
                                               + "@p2, " //ParentGroup;
                                               + "@p3, " //GroupName;
                                               + "@p4);"; //Description;

                     foreach (var item in groups)
                     {
                         using (var cmdAdd = new SQLiteCommand(sqlAdd, sqlCon, tr))
                         {
                             cmdAdd.Parameters.AddWithValue("@p1", item.GroupId);
                             // ParentGroup is an int?, and it and the two strings are passed
                             // exactly as they are. Unlike ImportStores, no empty-string
                             // substitution is made here.
                             cmdAdd.Parameters.AddWithValue("@p2", item.ParentGroup);
                             cmdAdd.Parameters.AddWithValue("@p3", item.GroupName);
                             cmdAdd.Parameters.AddWithValue("@p4", item.Description);
                             cmdAdd.ExecuteNonQuery();
                         }
                     }
                     tr.Commit();
                 }
             }
         }

         /// <summary>Производит операцию по импорту товаров.</summary>
         public static void ImportGoods(List<Goods> goods)
         {
             using (var sqlCon = new SQLiteConnection(string.Format("Data Source={0};", Paths.DBase)))
             {
                 sqlCon.Open();
                 using (var tr = sqlCon.BeginTransaction())
                 {
                     const string sqlDel = "DELETE FROM Goods;";
                     using (var sqlDelCmd = new SQLiteCommand(sqlDel, sqlCon, tr))
                     {
                         sqlDelCmd.ExecuteNonQuery();
                     }

                     // The twelve placeholders follow the column list in order, from @p1 for
                     // GoodsId to @p12 for IsDeleted. The parameters below must keep the same
                     // numbering.
                     const string sqlAdd = "INSERT INTO [Goods] ([GoodsId], [GroupId], [Code], [Barcode], [Vendorcode], [GoodsName], [Description], [Price], [Tax], [Unit], [AlcoholCode], [IsDeleted]) VALUES ("
                                               + "@p1, " //GoodsId 
                                               + "@p2, " //GroupId 
                                               + "@p3, " //Code 
                                               + "@p4, " //Barcode 
                                               + "@p5, " //Vendorcode 
                                               + "@p6, " //GoodsName 
                                               + "@p7, " //Description 
                                               + "@p8, " //Price 
                                               + "@p9, " //Tax 
                                               + "@p10, " //Unit 
                                               + "@p11, " //AlcoholCode 
                                               + "@p12);"; //IsDeleted 

                     foreach (var item in goods)
                     {
                         using (var cmdAdd = new SQLiteCommand(sqlAdd, sqlCon, tr))
                         {
                             cmdAdd.Parameters.AddWithValue("@p1", item.GoodsId);
                             cmdAdd.Parameters.AddWithValue("@p2", item.GroupId);
                             cmdAdd.Parameters.AddWithValue("@p3", item.Code);
                             cmdAdd.Parameters.AddWithValue("@p4", item.Barcode);
                             cmdAdd.Parameters.AddWithValue("@p5", item.Vendorcode);
                             cmdAdd.Parameters.AddWithValue("@p6", item.GoodsName);
                             cmdAdd.Parameters.AddWithValue("@p7", item.Description);
                             cmdAdd.Parameters.AddWithValue("@p8", item.Price);
                             // Tax is written as its int value rather than as the object itself.
                             cmdAdd.Parameters.AddWithValue("@p9", (int)item.Tax);
                             cmdAdd.Parameters.AddWithValue("@p10", item.Unit);
                             cmdAdd.Parameters.AddWithValue("@p11", item.AlcoholCode);
                             // IsDeleted is passed as a bool as it is. ImportStores, by contrast,
                             // converts IsDefault to 1 or 0 itself.
                             cmdAdd.Parameters.AddWithValue("@p12", item.IsDeleted);
                             cmdAdd.ExecuteNonQuery();
                         }
                     }
                     tr.Commit();
                 }
             }
         }

         /// <summary>Производит операцию по импорту остатков.</summary>
         public static void ImportRemains(List<Remains> remains)
         {
             using (var sqlCon = new SQLiteConnection(string.Format("Data Source={0};", Paths.DBase)))
             {
                 sqlCon.Open();
                 using (var tr = sqlCon.BeginTransaction())
                 {
                     const string sqlDel = "DELETE FROM Remains;";
                     using (var sqlDelCmd = new SQLiteCommand(sqlDel, sqlCon, tr))
                     {
                         sqlDelCmd.ExecuteNonQuery();
                     }

                     // Version is the literal 1 in the SQL text, so every imported row gets
                     // version 1 whatever the input holds. Only three parameters are bound.
                     const string sqlAdd = "INSERT INTO [Remains] ([GoodsId], [StoreId], [Count], [Version]) VALUES ("
                                               + "@p1, " //GoodsId 
                                               + "@p2, " //StoreId 
                                               + "@p3, " //Count
                                               + "1);";  //Verison

                     // Each item gives one row pairing a goods id with a store id and its count.
                     foreach (var item in remains)
                     {

                         using (var cmdAdd = new SQLiteCommand(sqlAdd, sqlCon, tr))
                         {
                             cmdAdd.Parameters.AddWithValue("@p1", item.GoodsId);
                             cmdAdd.Parameters.AddWithValue("@p2", item.StoreId);
                             cmdAdd.Parameters.AddWithValue("@p3", item.Count);
                             cmdAdd.ExecuteNonQuery();
                         }
                     }
                     tr.Commit();
                 }
             }
         }
    }
}
