/// <summary>
/// Holds a purchasable item's id, title, price and description as strings, set once in the
/// constructor and exposed read-only. ToString formats all four fields into one line.
/// </summary>
public class PurchaseDetail
{
	private string id;
	private string title;
	private string price;
	private string description;
	
	public PurchaseDetail(string id, string title, string price, string description)
	{
		this.id = id;
		this.title = title;
		this.price = price;
		this.description = description;
	}

	public string Id
	{
		get
		{
			return id;
		}
	}

	public string Title
	{
		get
		{
			return title;
		}
	}

	public string Price
	{
		get
		{
			return price;
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
	}
	
	public override string ToString ()
	{
		return string.Format ("[PurchaseDetail: id={0}, title={1}, price={2}, description={3}]", id, title, price, description);
	}
}
