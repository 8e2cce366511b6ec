/*
 * Tests the Loading scene's start-up paths: login with a saved user, the fallback through the DNS
 * list when the first connection is refused, resuming a saved desk, and the lost-connection dialog
 * with its retry. Each test runs one or more Harness sessions, sometimes restarting the game in
 * the same harness with Host.Reset and Start. FreePort gives a loopback port with nothing
 * listening, which makes a connection fail on purpose.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace XocDia.Tests
{
	// The Loading scene, the connection and its fallbacks.
	public class LoadingTests
	{
		[Fact]
		public void StartWithSavedUserReachesLobbyAndWithoutGoesToLogin()
		{
			// With LockNaptien set to 1 on the server, the Lobby run also checks the config values
			// that reach the client's Settings.
			using (Harness h = new Harness(s => s.LockNaptien = 1, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				Assert.Equal("1", Settings.IsLockNaptien);
				Assert.Equal(7000, UserInfo.chipsAmount);
				Assert.Equal("Bản quyền © 2015 Xóc Đĩa. Mọi quyền được bảo lưu.", Settings.configVersion.copyright);
			}
			// A second harness with a fresh folder and no user set up, so Loading has to send the
			// game to Login.
			using (Harness h = new Harness())
			{
				h.Start();
				Host.Step();
				Assert.Equal(Settings.configVersion.copyright, h.Text("LoadingViewModel/lblCopyRight"));
				h.Until(() => Application.loadedLevelName == "Login", "reach Login");
			}
		}

		[Fact]
		public void RefusedConnectionFallsBackOnTheDnsFileAndSavesTheServerConfig()
		{
			string dns = Path.Combine(Path.GetTempPath(), "xocdia-dns-" + System.Guid.NewGuid().ToString("N"));
			using (Harness h = new Harness(s => s.Dns = new List<string> { "file://" + dns }, "anna:secret1:7000"))
			{
				// Written only after the harness exists, because the file has to carry the
				// server's actual port.
				File.WriteAllText(dns, "{\"server\":{\"ip\":\"127.0.0.1\",\"port\":" + h.Server.Port + "},\"dns\":[]}");
				// The first saved entry names a file that does not exist, so the fallback has to
				// move on to the second.
				RouterServer.SaveDNS(new List<string> { "file://" + dns + "-gone", "file://" + dns });
				// Nothing listens on this port, so the first connection is refused and the DNS
				// fallback is the only way to the Lobby.
				NetworkModel.ServerPort = FreePort();
				SaveDataInfo.UserName = "anna";
				SaveDataInfo.Password = "secret1";
				SaveDataInfo.IsGuest = 0;
				h.Start();
				h.Until(() => Application.loadedLevelName == "Lobby", "reach the Lobby through the DNS fallback");
				Host.Run(11);
				// After 11 seconds on the working line, no lost-connection dialog may appear.
				Assert.False(h.Active("LobbyView/ynDialog"), "a working line shows no lost-connection dialog");
				// The port from the DNS file replaces the refused one.
				Assert.Equal(h.Server.Port, NetworkModel.ServerPort);
				h.Until(() => PlayerPrefs.GetInt("serverport") == h.Server.Port, "save the server config");
				// The list ends as the server's Dns setting, not as the two entries saved above
				// nor the empty list in the file.
				Assert.Equal(new List<string> { "file://" + dns }, RouterServer.LstUrl);
			}
		}

		[Fact]
		public void ResumeRejoinsTheSavedDeskOrLogsInAnew()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Do("click DeskGameObject Room_Click");
				h.Until(() => Application.loadedLevelName == "XOC" && XOC_NetworkHandler.Instance != null, "watch a desk");
				Host.Run(0.5f);
				h.Do("click Slot1 BtnSitInvite_Click");
				h.Until(() => Settings.PlayerSitting, "sit down");
				// Cleared so that only the restart can set it, which makes the later check on
				// "XOC1" prove the rejoin.
				Settings.currentDeskId = null;
				h.Do("quit");
				// Host.Reset and Start act as a restart of the app, while the server and the
				// PlayerPrefs folder stay.
				Host.Reset();
				h.Start();
				h.Until(() => Application.loadedLevelName == "XOC" && Settings.currentDeskId == "XOC1", "rejoin the desk");

				h.Do("quit");
				Host.Reset();
				// A session the server does not know, so the resume gets an error answer and the
				// game logs in again.
				SaveDataInfo.SessionId = "stale";
				h.Start();
				h.Until(() => Application.loadedLevelName == "Lobby", "log in anew after an error answer");
			}
		}

		[Fact]
		public void LostConnectionShowsTheDialogAndRetryReloadsLoading()
		{
			using (Harness h = new Harness(null, "anna:secret1:7000"))
			{
				h.StartLoggedIn("anna", "secret1");
				h.Server.Stop();
				h.Until(() => h.Active("LobbyView/okDialog"), "show the lost connection dialog", 15);
				Assert.Equal("Mất kết nối đến máy chủ", h.Text("LobbyView/okDialog/lbInfo"));
				h.Do("click LobbyView/okDialog OkButton_Click");
				h.Until(() => Application.loadedLevelName == "Loading", "go back to Loading");
				h.Until(() => h.Active("LoadingViewModel/yNDialog"), "offer a retry", 15);
				// Kept to tell a reloaded Loading scene from the first one while the server is
				// still down.
				LoadingViewModel first = LoadingViewModel.Instance;
				h.Do("click LoadingViewModel/yNDialog OkButton_Click");
				h.Until(() => LoadingViewModel.Instance != first && h.Active("LoadingViewModel/yNDialog"), "offer a retry again", 15);
				h.Server.Start();
				// Read again after the restart, so the client dials wherever the server now
				// listens.
				NetworkModel.ServerPort = h.Server.Port;
				h.Do("click LoadingViewModel/yNDialog OkButton_Click");
				h.Until(() => Application.loadedLevelName == "Lobby", "reach the Lobby once the server is back", 15);
			}
		}

		/// <summary>
		/// Binds to port 0 to get a free port, then stops the listener, so connections to that port
		/// are refused.
		/// </summary>
		static int FreePort()
		{
			System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			listener.Start();
			int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
