/*
 * Splits CSV text into a grid indexed [column, row]. Rows are the text's '\n'-separated lines, a
 * trailing empty line included; cells are split on ',' with '\r' trimmed. The grid is one column
 * and one row larger than the text, so the loaders skip the header and stop at
 * GetUpperBound(1) - 1.
 */
using UnityEngine;

public class CSVReader
{
	public static string[,] SplitCsvGrid(string csvText)
	{
		string[] lines = csvText.Split('\n');
		int width = 0;
		for (int i = 0; i < lines.Length; i++)
		{
			int count = lines[i].Split(',').Length;
			if (count > width) width = count;
		}
		string[,] grid = new string[width + 1, lines.Length + 1];
		for (int y = 0; y < lines.Length; y++)
		{
			string[] row = lines[y].Split(',');
			for (int x = 0; x < row.Length; x++)
			{
				grid[x, y] = row[x].Trim('\r');
			}
		}
		return grid;
	}
}
