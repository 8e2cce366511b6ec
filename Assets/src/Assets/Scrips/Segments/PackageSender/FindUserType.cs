// How GMEPackageSender.SendPackage_FindOtherUser filters (sent as its number).
public enum FindUserType
{
	/// <summary>
	/// This is sent as (int), with USERNAME as 0 and ONLINE as 1. Reordering changes the request.
	/// </summary>
	USERNAME,
	ONLINE
}
