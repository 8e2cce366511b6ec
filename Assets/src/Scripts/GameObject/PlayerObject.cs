// A player at the desk, as the round events list them.
public class PlayerObject
{
	public string UserId { get; set; }
	/// <summary>
	/// Set by XOC_GameObject.UserEvent_Ketthuc.
	/// </summary>
	public string WinLossMoney { get; set; }
	public string HatDe { get; set; }
	public string Position { get; set; }
	public string AvatarUrl { get; set; }
	public string Gift { get; set; }
	/// <summary>
	/// Set by the DealerDelSlot parsers.
	/// </summary>
	public string repay { get; set; }
}
