using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into a grid indexed [field, record]. Quoted fields may hold commas, line breaks
/// and "" for a quote; \r\n, \n and \r all end a record, and a break at the very end adds none.
/// The grid is one column and one row larger than the data, so GetUpperBound(0) is the field
/// count of the widest record and GetUpperBound(1) the record count; those extra cells are null,
/// and a record shorter than the widest is padded with empty strings.
/// </summary>
public static class CsvParser
{
	public static string[,] SplitCsvGrid(string csvText)
	{
		List<List<string>> records = new List<List<string>>();
		List<string> record = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		int i = 0;
		while (i < csvText.Length) {
			char c = csvText[i++];
			if (quoted) {
				if (c != '"') {
					field.Append(c);
				} else if (i < csvText.Length && csvText[i] == '"') {
					field.Append('"');
					i++;
				} else {
					quoted = false;
				}
			} else if (c == '"') {
				quoted = true;
			} else if (c == ',') {
				record.Add(field.ToString());
				field.Length = 0;
			} else if (c == '\r' || c == '\n') {
				if (c == '\r' && i < csvText.Length && csvText[i] == '\n') {
					i++;
				}
				record.Add(field.ToString());
				field.Length = 0;
				records.Add(record);
				record = new List<string>();
			} else {
				field.Append(c);
			}
		}
		if (field.Length > 0 || record.Count > 0) {
			record.Add(field.ToString());
			records.Add(record);
		}

		int width = 0;
		foreach (List<string> r in records) {
			width = System.Math.Max(width, r.Count);
		}
		string[,] grid = new string[width + 1, records.Count + 1];
		for (int y = 0; y < records.Count; y++) {
			for (int x = 0; x < width; x++) {
				grid[x, y] = x < records[y].Count ? records[y][x] : string.Empty;
			}
		}
		return grid;
	}
}
