using System.Text.RegularExpressions;

namespace EvroZa.Anet
{
	// One packet of the wire: a UTF-8 line `<flag><CODE><TYPE>(<status>)<content>`, e.g. `0LGI0(ok)["user","pass","x56",""]`.
	// flag 0 = a request, or the answer to this client's own request; 1 = an event the server pushes.
	public class GPacket
	{
		public const string StatusOk = "ok";
		public const string StatusError = "error";

		/// <summary>
		/// Flag is one digit, code letters, type a possibly negative integer, status anything but
		/// ')'; Singleline lets content span newlines.
		/// </summary>
		static readonly Regex LineFormat = new Regex(@"^(\d)([A-Za-z]+)(-?\d+)\(([^)]*)\)(.*)$", RegexOptions.Singleline);

		public int Flag { get; set; }
		public string Code { get; set; }
		public int Type { get; set; }
		public string Status { get; set; } = StatusOk;
		public string Content { get; set; }

		public GPacket()
		{
		}

		// Code+Type, e.g. "LGI0".
		public string Command
		{
			get { return Code + Type; }
		}

		// Flag+Code+Type, e.g. "1XOC1".
		public string CommandType
		{
			get { return Flag + Command; }
		}

		public override string ToString()
		{
			// Leaves out Flag; ToLine puts it back in front.
			return Command + "(" + Status + ")" + Content;
		}

		// The line as sent, without its "\n".
		public string ToLine()
		{
			return Flag + ToString();
		}

		// A received line (with or without its line end); null when it is not a packet.
		public static GPacket Parse(string line)
		{
			if (line == null)
				return null;
			Match m = LineFormat.Match(line.TrimEnd('\r', '\n'));
			if (!m.Success)
				return null;
			int type;
			// A type too large for int is rejected here instead of throwing.
			if (!int.TryParse(m.Groups[3].Value, out type))
				return null;
			return new GPacket
			{
				Flag = m.Groups[1].Value[0] - '0',
				Code = m.Groups[2].Value,
				Type = type,
				Status = m.Groups[4].Value,
				Content = m.Groups[5].Value
			};
		}
	}
}
