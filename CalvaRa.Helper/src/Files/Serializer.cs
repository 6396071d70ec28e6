/*
 * Keeps one shared settings object per type T, because each closed generic type gets its own
 * static fields. The static constructor creates a default T and resolves its file through
 * SerializePathHelper. Serialize writes Instance with BinaryFormatter, and Deserialize replaces
 * Instance with the object read back.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace CalvaRa.Helper.Files
{
	public static class Serializer<T> where T : new()
	{
		private static object locker = new object();

		private static string Path
		{
			get;
			set;
		}

		public static T Instance
		{
			get;
			set;
		}

		static Serializer()
		{
			Instance = new T();
			Path = SerializePathHelper.GetPath(typeof(T));
		}

		public static void Serialize()
		{
			lock (locker)
			{
				// FileMode.Create truncates any existing file before writing.
				using (FileStream fs = new FileStream(Path, FileMode.Create, FileAccess.Write))
				{
					BinaryFormatter formatter = new BinaryFormatter();
					formatter.Serialize(fs, Instance);
				}
			}
		}

		public static void Deserialize()
		{
			if (!File.Exists(Path))
				throw new FileNotFoundException(string.Format("Файл {0} не найден", Path));

			using (FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read))
			{
				BinaryFormatter formatter = new BinaryFormatter();
				Instance = (T)formatter.Deserialize(fs);
			}
		}
	}
}
