/*
 * Checks the packet senders that no screen triggers. Each one is sent while logged in, and every
 * answer is collected by command type. A second account logs in over a raw TcpClient so
 * invitations and user searches have someone to find. A separate test runs the Windows Phone
 * helpers inside a temporary current directory.
 */
using System.Collections.Generic;
using System.IO;
using EvroZa.Anet;
using LitJson;
using PackageSender;
using Xunit;

namespace XocDia.Tests
{
	// The calls with no screen of their own.
	public class ServiceTests
	{
		[Fact]
		public void SendersWithNoScreenReachTheServerAsTheirPacket()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000", "bob:secret1:9000"))
			using (System.Net.Sockets.TcpClient bob = new System.Net.Sockets.TcpClient("127.0.0.1", h.Server.Port))
			{
				// The login line is flag 0, command LGI0, status (ok) and a JSON array, ending
				// with a newline. It is written before anna logs in, so bob is already online.
				byte[] login = System.Text.Encoding.UTF8.GetBytes("0LGI0(ok)[\"bob\",\"secret1\",\"x56\",\"\"]\n");
				bob.GetStream().Write(login, 0, login.Length);
				h.StartLoggedIn("anna", "secret1");
				Dictionary<string, GPacket> answers = new Dictionary<string, GPacket>();
				// Answers are keyed by CommandType, so a later answer of the same type replaces an
				// earlier one. The lock is shared with the Until checks below.
				NetworkModel.Instance.gnet.OnRecievedPacket += (gnet, packet, context) => { lock (answers) answers[packet.CommandType] = packet; };
				INVPackageSender.SendInvitation("bob", "2");
				INVPackageSender.SendAnswer("bob", "2", 1);
				FREPackagerSender.SendPackage_ListFrends(0, 10);
				CRTPackageSender.SendPackage_GetServerGame("XOCDIA");
				ANCPackageData.SendPackage_GetTopAnnounce("anna");
				LGIPackageSender.SenGetPass("anna", "anna@example.com");
				LGIPackageSender.GetUserFromEmail("anna@example.com");
				MWEPackageSender.SendChange("0912345678");
				THMPackageSender.GetUploadAvatarUrl();
				GMEPackageSender.SendPackage_Invite("bob");
				GMEPackageSender.SendPackage_FindOtherUser("bo", FindUserType.USERNAME, 0, 10);
				GMEPackageSender.SendPackage_GoToGameService("XOCDIA");
				GMEPackageSender.SendPackage_LockDesk(1);
				FENSANORPackageSender.GetReady(1);
				XOCPackageData.SendPackage_GetHistory("XOC1");
				PRXPackageSender.SendPackage_RegisterId("reg-1");
				// There is one expected answer type per send above, in the same order. The wait
				// ends once all are present, whatever order they arrive in.
				string[] expected = { "0INV2", "0INV1", "0FRE0", "0CRT2", "0ANC100", "0LGI4", "0LGI5", "0MWE3", "0THM4", "0GME1", "0GME3", "0GME7", "0GME12", "0FENSANOR3", "0XOC7", "0PRX88" };
				h.Until(() => { lock (answers) return System.Array.TrueForAll(expected, answers.ContainsKey); }, "get every answer");

				// The friend list page from 0 to 10 reports finalPage.
				Assert.True(FREPackgerService.FindOtherUser((JsonData)Json.Convert(answers["0FRE0"].Content)).finalPage);
				GMEInviteData found = GMEPackageReceive.FindOtherUser((JsonData)Json.Convert(answers["0GME3"].Content));
				Assert.Equal(1, found.CountPlayer);
				// Searching for "bo" finds one player, and HatDe carries that player's 9000 chips.
				Assert.Equal("9000", found.LstPlayer[0].HatDe);

				// Clearing ensures the next wait sees only the new 0GME3 answer, not the earlier
				// one.
				lock (answers) answers.Clear();
				GMEPackageSender.SendPackage_FindOtherUser("b\"o", FindUserType.USERNAME, 0, 10);
				h.Until(() => { lock (answers) return answers.ContainsKey("0GME3"); }, "search for a name with a quote");
				// A name containing a quote matches nobody and gives zero players.
				Assert.Equal(0, GMEPackageReceive.FindOtherUser((JsonData)Json.Convert(answers["0GME3"].Content)).CountPlayer);
			}
		}

		[Fact]
		public void WindowsPhoneHelpersSaveTheScreenshotAndAnswerContacts()
		{
			// Uses a unique temp directory. The current directory is switched because the
			// screenshot is saved relative to it, and it is restored in finally so a failed
			// assertion does not leave later tests there.
			string dir = Path.Combine(Path.GetTempPath(), "xocdia-wp-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string old = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(dir);
			try
			{
				string saved = WPLib.WindowsPhoneLib.TakeScreenShot(new byte[] { 1, 2, 3 });
				// The returned text is a fixed prefix followed by the saved path. Cutting the
				// prefix gives the file to read back.
				Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(saved.Substring("Ảnh được lưu: ".Length)));
			}
			finally
			{
				Directory.SetCurrentDirectory(old);
			}
			List<WPLib.WPContact> contacts = null;
			WPLib.WindowsPhoneLib lib = new WPLib.WindowsPhoneLib();
			lib.GetContactComplete = list => contacts = list;
			// The assertion relies on GetContactComplete having been called before GetContact
			// returns.
			lib.GetContact();
			Assert.Single(contacts);
		}
	}
}
