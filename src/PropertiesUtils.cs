using System.Collections.Generic;
using System.IO;
using System.Text;

public static class PropertiesUtils
{
	/// <summary>
	/// Reads UTF-8 "key=value" lines into the table; blank lines, lines without '=' and lines
	/// starting with '#' are skipped. "\n" in a value becomes a line break; a key read again keeps
	/// the last value.
	/// </summary>
	public static void Load(Dictionary<string, string> table, Stream stream)
	{
		using (var reader = new StreamReader(stream, Encoding.UTF8))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.TrimStart();
				int separator = line.IndexOf('=');
				if (line.StartsWith("#") || separator < 0)
				{
					continue;
				}

				table[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimStart().Replace("\\n", "\n");
			}
		}
	}
}
