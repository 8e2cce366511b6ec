// Where the player is in the Lobby scene (LobbyNavigation: what Escape goes back from).
public enum LobbyState
{
    /// <summary>
    /// LOBBY is 0, so it is also default(LobbyState) and the value of any unset field.
    /// </summary>
    LOBBY,
    NAPTIEN,
    NAPTIEN1,
    LSNAPTIEN,
    THONGBAO,
    THONGBAODETAIL,
    PROFILE,
    PROFILE_CHANGE_AVATAR,
    SETTING,
    SETTING1,
    DOIQUA,
    LSDOIQUA,
    OPTIONDOIQUA,
    TOP,
    TANGQUA,
    POPUPGIFT,
    EVENT,
    HELP,
    HELPSETTING
}
