/// <summary>
/// Read-only pair of a body text and a progress-bar percentage, both fixed by the constructor, with
/// a ToString that lists them.
/// </summary>
public class UpdateProgressData   {
	private string bodyText;
	private float percentageBar;
	public UpdateProgressData(string bodyText ,float percentageBar)
	{
		this.bodyText = bodyText;
		this.percentageBar = percentageBar;
	}
	public string BodyText {
		get {
			return bodyText;
		}
	}
	public float PercentageBar {
		get {
			return percentageBar;
		}
	}
	public override string ToString ()
	{
		return string.Format ("[UpdateProgressData: bodyText={0}, percentageBar={1}]", bodyText, percentageBar);
	}
}
