// Where the player is in the Login scene (LoginNavigation: what Escape goes back from).
public enum LoginState
{
    /// <summary>
    /// LOGIN is 0, so an unset LoginState field reads as LOGIN.
    /// </summary>
    LOGIN,
    VUACHIP,
    DANGKY,
    HELP
}
