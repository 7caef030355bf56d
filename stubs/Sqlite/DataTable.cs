// Stand-in for the SQLite wrapper's DataTable (the rows a query returned), see README.
using System.Collections.Generic;

public class DataTable
{
	List<DataRow> rows = new List<DataRow>();

	public List<DataRow> Rows
	{
		get { return rows; }
	}

	public DataRow this[int row]
	{
		get { return rows[row]; }
	}
}
