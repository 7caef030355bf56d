/// <summary>
/// Page shown by the help window.
/// </summary>
public enum Help_Type
{
	HOW_TO_PLAY,
	FAQ,
	TERM_OF_SERVICE,
	PRIVACY_POLICY,
	ITEM_INFO,
	GENERAL_INFO
}
