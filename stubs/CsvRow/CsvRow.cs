// Stand-in for the CsvRow of the public "ReadWriteCsv" CSV reader (the half the game's
// CsvFileReader lacks): one row of a CSV file as its list of cell values, with the line it was
// read from and its number in the file.
using System.Collections.Generic;

namespace ReadWriteCsv
{
	public class CsvRow : List<string>
	{
		public string LineText { get; set; }
		public int rowNumber { get; set; }
	}
}
