/*
 * Drives the Login scene. AtLogin starts the Harness without logging in and waits until the Login
 * scene and LoginScript exist. Each test then opens a form, types into its named inputs, clicks
 * send and checks either the dialog text or the scene reached. Error rows match their expected
 * text as a prefix of the dialog text.
 */
using UnityEngine;
using Xunit;

namespace XocDia.Tests
{
	// The Login scene.
	public class LoginTests
	{
		/// <summary>
		/// The account list may be empty for the tests that register or log in through Facebook.
		/// After the condition holds, the host runs a further 0.3 before the helper returns.
		/// </summary>
		static Harness AtLogin(params string[] accounts)
		{
			Harness h = new Harness(null, accounts);
			h.Start();
			h.Until(() => Application.loadedLevelName == "Login" && LoginScript.Instance != null, "reach Login");
			Host.Run(0.3f);
			return h;
		}

		[Fact]
		public void LogInReachesTheLobby()
		{
			using (Harness h = AtLogin("anna:secret1:7000"))
			{
				// The account form is opened first, and SendLogin_Click sends what was typed into
				// edtUserLg and edtPassLg.
				h.Do("click LoginScript btnLoginVC_Click", "type edtUserLg anna", "type edtPassLg secret1", "click LoginScript SendLogin_Click");
				h.Until(() => Application.loadedLevelName == "Lobby", "reach the Lobby");
				Assert.Equal("anna", SaveDataInfo.UserName);
			}
		}

		[Theory]
		[InlineData("", "secret1", "Bạn chưa nhập tên tài khoản")]
		[InlineData("anna", "", "Bạn chưa nhập mật khẩu")]
		[InlineData("anna", "abc", "Mật khẩu chỉ cho phép 4 đến 20 kí tự")]
		[InlineData("an-na", "secret1", "Tên tài khoản của bạn chỉ bao gồm các kí tự a-z, A-Z,0-9 và dấu _ .")]
		[InlineData("anna", "wrong12", "Sai mật khẩu")]
		public void LogInErrorsShowTheirDialog(string user, string password, string message)
		{
			using (Harness h = AtLogin("anna:secret1:7000"))
			{
				// Each row leaves one field empty, too short, malformed or wrong, and the login
				// must stay on the Login scene.
				h.Do("click LoginScript btnLoginVC_Click", "type edtUserLg " + user, "type edtPassLg " + password, "click LoginScript SendLogin_Click");
				h.Until(() => h.Active("LoginScript/oKDialog"), "show a dialog");
				Assert.StartsWith(message, h.Text("LoginScript/oKDialog/lbInfo"));
				Assert.Equal("Login", Application.loadedLevelName);
			}
		}

		[Fact]
		public void RegisterThenLogsIn()
		{
			using (Harness h = AtLogin())
			{
				// After a successful registration, the dialog's OK leads on to the Lobby.
				h.Do("click LoginScript btnRegister_Click", "type edtUserReg binh", "type edtPassReg secret1", "type edtRePassReg secret1", "click LoginScript SendRegister_Click");
				h.Until(() => h.Active("LoginScript/oKDialog"), "show the success dialog");
				h.Do("click LoginScript/oKDialog OkButton_Click");
				h.Until(() => Application.loadedLevelName == "Lobby", "reach the Lobby");
			}
		}

		[Theory]
		[InlineData("bi nh", "secret1", "secret1", "Tên tài khoản không được có khoảng trắng")]
		[InlineData("binh", "secret1", "secret2", "Mật khẩu không khớp")]
		[InlineData("anna", "secret1", "secret1", "Tên tài khoản đã")]
		public void RegisterErrorsShowTheirDialog(string user, string password, string again, string message)
		{
			// anna is seeded, so registering that name again hits the taken-name message.
			using (Harness h = AtLogin("anna:secret1:7000"))
			{
				h.Do("click LoginScript btnRegister_Click", "type edtUserReg " + user, "type edtPassReg " + password, "type edtRePassReg " + again, "click LoginScript SendRegister_Click");
				h.Until(() => h.Active("LoginScript/oKDialog"), "show a dialog");
				Assert.StartsWith(message, h.Text("LoginScript/oKDialog/lbInfo"));
			}
		}

		[Fact]
		public void FacebookLoginReachesTheLobby()
		{
			using (Harness h = AtLogin())
			{
				// No seeded account is needed for the Facebook path.
				h.Do("click LoginScript btnLoginFB_Click");
				h.Until(() => Application.loadedLevelName == "Lobby", "reach the Lobby");
			}
		}

		[Fact]
		public void HelpOpensAndEscapeClosesItThenAsksToExit()
		{
			// The first Escape closes help (alpha back to 0) and the second asks to quit. OK on
			// that dialog sets Host.QuitRequested.
			using (Harness h = AtLogin())
			{
				h.Do("click HelpScript OpenHelp");
				Assert.Equal(1f, HelpScript.Instance.panelHelp.GetComponent<UIPanel>().alpha);
				h.Do("key Escape");
				Assert.Equal(0f, HelpScript.Instance.panelHelp.GetComponent<UIPanel>().alpha);
				h.Do("key Escape");
				Assert.Equal("Bạn có chắc chắn muốn thoát game?", h.Text("LoginScript/yNDialog/lbInfo"));
				h.Do("click LoginScript/yNDialog OkButton_Click");
				Assert.True(Host.QuitRequested);
			}
		}
	}
}
