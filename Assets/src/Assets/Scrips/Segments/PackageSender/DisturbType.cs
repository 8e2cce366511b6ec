// What GMEPackageSender.SendPackage_IgnoreInvite asks for (sent as its number).
public enum DisturbType
{
	/// <summary>
	/// This is sent as (int), with ALLOW as 0 and NOT_DISTURB as 1. Reordering changes what is
	/// sent.
	/// </summary>
	ALLOW,
	NOT_DISTURB
}
