using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads a localization file: UTF-8 text, one "id&lt;TAB&gt;text" a line; other lines are skipped.
/// </summary>
public static class Serializer
{
	public static Dictionary<int, string> Deserialize(Stream stream)
	{
		Dictionary<int, string> texts = new Dictionary<int, string>();
		using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				int tab = line.IndexOf('\t');
				int id;
				if (0 < tab && int.TryParse(line.Substring(0, tab), out id))
				{
					texts[id] = line.Substring(tab + 1);
				}
			}
		}
		return texts;
	}
}
