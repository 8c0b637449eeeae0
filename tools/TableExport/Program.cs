using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using XOR;

/// <summary>
/// Writes every Tables/<Name>.tsv to Resources/DataTable/<Name>_Database.bytes through the game's
/// own db.DB_<Name>List.Encode, XOR-encrypted with the key TableLoader decrypts with. The first
/// line of a table names the db.DB_<Name> properties; enums are written by member name. Run from
/// the repository root.
/// </summary>
public static class Program
{
	public static void Main()
	{
		byte[] key = (byte[])typeof(TableLoader).GetField("encryptKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assembly game = typeof(TableLoader).Assembly;
		Directory.CreateDirectory("Resources/DataTable");

		foreach (string path in Directory.GetFiles("Tables", "*.tsv"))
		{
			string name = Path.GetFileNameWithoutExtension(path);
			Type rowType = game.GetType("db.DB_" + name, true);
			IDatabase table = (IDatabase)Activator.CreateInstance(game.GetType("db.DB_" + name + "List", true));
			// Each list class has one property, its rows: items, or general for UIText.
			IList rows = (IList)table.GetType().GetProperties()[0].GetValue(table);

			string[] lines = File.ReadAllLines(path, Encoding.UTF8);
			string[] columns = lines[0].Split('\t');
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
					continue;

				string[] values = lines[i].Split('\t');
				object row = Activator.CreateInstance(rowType);
				for (int c = 0; c < columns.Length; c++)
				{
					PropertyInfo property = rowType.GetProperty(columns[c]);
					property.SetValue(row, Parse(values[c], property.PropertyType));
				}
				rows.Add(row);
			}

			using (MemoryStream stream = new MemoryStream())
			{
				if (!table.Encode(new BinaryEncoder(stream)))
					throw new InvalidDataException(path + ": encoding failed");

				string output = "Resources/DataTable/" + name + "_Database.bytes";
				File.WriteAllBytes(output, XOREncryption.Encrypt(stream.ToArray(), key));
				Console.WriteLine(string.Format("{0} -> {1} ({2} rows)", path, output, rows.Count));
			}
		}
	}

	static object Parse(string value, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, value);

		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
