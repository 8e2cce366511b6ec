/*
 * Checks the wire layer without a server: GPacket line parsing and formatting, Json.Convert's
 * split into JsonData results and ErrorObject errors, typed conversion falling back to
 * ErrorProperty, the round-end parse of XOC_GameObject, and Settings.FormatMoney.
 */
using EvroZa;
using EvroZa.Anet;
using LitJson;
using Xunit;

namespace XocDia.Tests
{
	// The rules every handler rests on: the packet's wire form, the result/error split, money texts.
	public class WireTests
	{
		[Fact]
		public void PacketLineKeepsFlagCommandStatusAndContent()
		{
			// Flag 1, command FENSANOR-1, status error, and content up to the newline. Parentheses
			// inside the content do not end the status. CommandType keeps the flag, Command and
			// ToString drop it, and a line without this shape parses to null.
			GPacket packet = GPacket.Parse("1FENSANOR-1(error){\"message\":\"a (b)\"}\n");
			Assert.Equal("FENSANOR-1", packet.Command);
			Assert.Equal("1FENSANOR-1", packet.CommandType);
			Assert.Equal("FENSANOR-1(error){\"message\":\"a (b)\"}", packet.ToString());
			Assert.Equal("{\"message\":\"a (b)\"}", packet.Content);
			Assert.Null(GPacket.Parse("not a packet"));
			// ToLine writes the sender's Type as the flag before its command.
			Assert.Equal("0LGI0(ok)[\"a\"]", new LGIPackageSender { Type = 0, Content = "[\"a\"]" }.ToLine());
		}

		[Fact]
		public void ConvertSplitsResultsFromErrors()
		{
			Assert.IsType<JsonData>(Json.Convert("[1,\"x\"]"));
			// An object carrying ok comes back as JsonData indexed by position, so join[1] is
			// blind's 10.
			JsonData join = (JsonData)Json.Convert("{\"ok\":0,\"blind\":10}");
			Assert.Equal("10", join[1].ToString());

			// An object with code and message becomes an ErrorObject that keeps its key order.
			// Unparseable text also yields an ErrorObject, with Error as its first key.
			ErrorObject error = (ErrorObject)Json.Convert("{\"code\":2,\"message\":\"Sai mật khẩu\"}");
			Assert.Equal(new[] { "code", "message" }, error.Property.ConvertAll(p => p.Key));
			Assert.Equal("Sai mật khẩu", error.Property[1].Value.ToString());

			ErrorObject broken = (ErrorObject)Json.Convert("{oops");
			Assert.Equal("Error", broken.Property[0].Key);
		}

		[Fact]
		public void ConvertToTypeFallsBackToTheErrorProperty()
		{
			PackageSender.ANCObject list = (PackageSender.ANCObject)Json.Convert<PackageSender.ANCObject>("{\"msg\":\"\",\"data\":[{\"id\":3,\"title\":\"T\",\"url\":\"\",\"content\":\"C\"}]}");
			Assert.Equal("T", list.data[0].title);
			// Here data is an object instead of the array ANCObject expects, so the conversion
			// returns an ErrorProperty whose value is "Convert Json Error".
			ErrorProperty error = (ErrorProperty)Json.Convert<PackageSender.ANCObject>("{\"data\":{\"id\":3,\"title\":\"T\"}}");
			Assert.Equal("Convert Json Error", error.Value.ToString());
		}

		[Fact]
		public void RoundEndKeepsTheWinnersOfEverySlot()
		{
			// The fourth element pairs each winning slot with its [user, money] lists. WinUser and
			// WinMoney flatten these in slot order: EVEN gives anna 20, then 1-3 gives bob 50 and
			// cid 30.
			XOC_GameObject end = XOC_GameObject.UserEvent_Ketthuc(JsonMapper.ToObject("[3,[1,1,0,0],[\"EVEN\",\"1-3\"],[[\"EVEN\",[[\"anna\",20]]],[\"1-3\",[[\"bob\",50],[\"cid\",30]]]],[],[0],\"XOC1\"]"));
			Assert.Equal(new[] { "anna", "bob", "cid" }, end.WinUser);
			Assert.Equal(new[] { "20", "50", "30" }, end.WinMoney);
		}

		[Theory]
		[InlineData(0, "0")]
		[InlineData(999, "999")]
		[InlineData(1500, "1.500")]
		[InlineData(1234567, "1.234.567")]
		[InlineData(-50000, "-50N")]
		[InlineData(2000000, "2T")]
		[InlineData(3000000000, "3TY")]
		public void FormatMoneyWritesWholeUnitsAsChipsReadThemBack(long money, string text)
		{
			// The rows show two styles: amounts up to 1234567 are written in full with dot
			// separators, while -50000, 2000000 and 3000000000 are shortened with the N, T and TY
			// suffixes.
			Assert.Equal(text, Settings.FormatMoney(money));
		}
	}
}
