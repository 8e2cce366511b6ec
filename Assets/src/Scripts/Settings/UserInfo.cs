// The signed-in user, as the last answers gave it.
public static class UserInfo
{
	public static string userId;
	public static string password;
	public static string avatarUrl;
	public static string markId;
	public static long chipsAmount;
	public static bool isGuest;
}
