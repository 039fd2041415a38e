using System.IO;

namespace ReadWriteCsv
{
	public class CsvFileReader : StreamReader
	{
		int rowCount;

		public CsvFileReader(Stream stream)
			: base(stream)
		{
		}


		public CsvFileReader(string filename)
			: base(filename)
		{
		}

		/// <summary>
		/// Reads a row of data from a CSV file
		/// </summary>
		public bool ReadRow(CsvRow row)
		{
			// A blank line returns false the same as end of file, and the row number stays 0.
			row.LineText = ReadLine();
			row.rowNumber = 0;
			if (string.IsNullOrEmpty(row.LineText))
			{
				return false;
			}
			int pos = 0;
			int columns = 0;

			while (pos < row.LineText.Length)
			{
				string value;
				// Special handling for quoted field

				if (row.LineText[pos] == '"')
				{

					// Skip initial quote
					pos++;

					// Parse quoted value
					int start = pos;
					while (pos < row.LineText.Length)
					{
						// Test for quote character
						if (row.LineText[pos] == '"')
						{
							// Found one
							pos++;

							// If two quotes together, keep one
							// Otherwise, indicates end of value
							if (pos >= row.LineText.Length || row.LineText[pos] != '"')
							{
								// Step back onto the closing quote so the comma skip below steps
								// past it. Example: "a""b",c gives a"b then c.
								pos--;
								break;
							}
						}
						pos++;
					}
					value = row.LineText.Substring(start, pos - start);
					value = value.Replace("\"\"", "\"");
				}
				else
				{
					// Parse unquoted value
					int start = pos;
					while (pos < row.LineText.Length && row.LineText[pos] != ',')
						pos++;
					value = row.LineText.Substring(start, pos - start);
				}

				// Add field to list
				if (columns < row.Count)
				{
					// The row object is reused: earlier cells are overwritten here and any left
					// over are trimmed below.
					row[columns] = value;
				}
				else
				{
					row.Add(value);
				}
				columns++;

				// Eat up to and including next comma
				while (pos < row.LineText.Length && row.LineText[pos] != ',')
				{
					pos++;
				}
				if (pos < row.LineText.Length)
				{
					pos++;
				}
			}
			// Delete any unused items
			while (row.Count > columns)
			{
				row.RemoveAt(columns);
			}
			// Return true if any columns read
			row.rowNumber = ++rowCount;
			return (row.Count > 0);
		}
	}
}
