// Stand-in for the SQLite wrapper's DataRow (one row's values by column name), see README.
using System;
using System.Collections.Generic;

public class DataRow
{
	Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

	public object this[string column]
	{
		get { return values[column]; }
		set { values[column] = value; }
	}
}
