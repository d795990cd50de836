/// <summary>
/// What an XP item (XPItemDM) gives experience to; read from the data model as an i32.
/// </summary>
public enum XpItemType
{
	TOWER
}
