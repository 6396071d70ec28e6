using System.IO;
using CalvaRa.Core.Helpers;
using CalvaRa.Core.Logic;
using CalvaRa.Helper;
using CalvaRa.Helper.Files;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalvaRa.Tests
{
    /// <summary>
    /// Lays a new database in the test folder, as the program does on its first start.
    /// </summary>
    public static class TestDb
    {
        public static void Reset()
        {
            DirectoriesAndFilesChecker.CheckAndCreateDirectories();
            DBaseUtility.CreateDBase();
            DBaseUtility.AddAlcoholType(AlcTypesReader.Read(Paths.AlcoholTypes));
        }

        public static string TempFile(string name)
        {
            return Path.Combine(Path.GetTempPath(), "calvara-" + name);
        }
    }
}
