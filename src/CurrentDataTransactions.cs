/*
 * Records one currency transaction: currency, used flag, total value and date, all read-only after
 * construction. Its id comes from a fresh GUID, so two transactions with identical values still
 * get different ids; CompareTo sorts them by date.
 */
using System;

[System.Serializable]
public class CurrentDataTransactions : CurrentData, IComparable
{
	private Currency currency;
	private bool isUsed;
	private int totalValue;
	private DateTime trxDate;
	
	public CurrentDataTransactions(Currency currency, bool isUsed, int totalValue, DateTime trxDate) : base (Guid.NewGuid().ToString())
	{
		this.isUsed = isUsed;
		this.currency = currency;
		this.totalValue = totalValue;
		this.trxDate = trxDate;
	}

	public bool IsUsed {
		get {
			return isUsed;
		}
	}

	public Currency Currency {
		get {
			return currency;
		}
	}

	public int TotalValue {
		get {
			return totalValue;
		}
	}

	public DateTime TrxDate {
		get {
			return trxDate;
		}
	}

	#region IComparable implementation
	public int CompareTo (object obj)
	{
		// Earliest TrxDate sorts first; a non-null obj of another type throws
		// InvalidCastException.
		CurrentDataTransactions m = (CurrentDataTransactions) obj;
		return this.TrxDate.CompareTo(m.TrxDate);
	}
	#endregion

	public override string ToString ()
	{
		// Reads the inherited id field directly, where the other ToString methods use the Id
		// property.
		return string.Format ("[CurrentDataTransactions: id={0}, currency={1}, isUsed={2}, totalValue={3}, trxDate={4}]", id, currency, isUsed, totalValue, trxDate);
	}
}
