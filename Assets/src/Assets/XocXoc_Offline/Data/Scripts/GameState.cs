// Where the player is in the XOC scene (InGameNavigation: what Escape goes back from).
public enum GameState
{
    /// <summary>
    /// Values are numbered from 0 in this order, so inserting one shifts every value after it.
    /// </summary>
    GAMEPLAY,
    CHAT,
    MENU,
    NAPTIEN,
    NAPTIEN1,
    PROFILE,
    LISTOVER,
    LISTVIEW,
    LSNAPTIEN,
    TANGQUA,
    HELP,
    THONGBAO,
    THONGBAODETAIL,
    POPUPGIFT
}
