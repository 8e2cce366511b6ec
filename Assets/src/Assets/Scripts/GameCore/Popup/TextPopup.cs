// The texts of the game's dialogs and of the table's centre board.
public class TextPopup
{
	// Lobby: log out (yes/no dialog).
	public static string strIsLogout = "Bạn có chắc chắn muốn đăng xuất?";

	// Settings: change password.
	public static string strOld_Pass = "Bạn chưa nhập mật khẩu cũ";
	public static string strNew_Pass = "Bạn chưa nhập mật khẩu mới";
	public static string strNew2_Pass = "Bạn chưa nhập lại mật khẩu mới";
	public static string strDiff = "Mật khẩu mới nhập lại không khớp";

	// Settings: change phone and email.
	public static string strPhone = "Bạn chưa nhập số điện thoại";
	/// <summary>
	/// Shown when a phone number was entered but rejected. strPhone covers the empty field.
	/// </summary>
	public static string strInvalidPhone = "Số điện thoại không hợp lệ";
	public static string strMail = "Bạn chưa nhập email";
	public static string strInvalidMail = "Email không hợp lệ";

	// Top-up: the card form.
	public static string strMathe = "Bạn chưa nhập mã thẻ";
	public static string strSeri = "Bạn chưa nhập số seri";

	// In game: leave the desk while a round is on (yes/no dialog).
	public static string strIsGoOut = "Ván chơi đang diễn ra. Bạn có muốn đăng ký rời bàn khi hết ván?";

	// In game: the centre board through a round.
	public static string strXoc = "Bắt đầu ván mới";
	public static string strDealerRing = "Nhà cái đang xóc đĩa";
	public static string strNotDealer = "Mời bạn đặt cửa";
	/// <summary>
	/// Shown to the dealer, who may sell doors or cover all bets.
	/// </summary>
	public static string strDealer = "Bạn là nhà cái: bán cửa hoặc cân hết";
	public static string strStopBet = "Dừng đặt cửa";
	public static string strwaitMobat = "Chuẩn bị mở bát";
}
