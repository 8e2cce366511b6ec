/*
 * Converts strings to bytes and back one char per byte, keeping codes 0–127 and turning anything
 * higher into '?'.
 */
using System.Text;

namespace EvroZa.Utilities
{
	public class ASCIIEncoding
	{
		public static byte[] GetBytes(string s)
		{
			var bytes = new byte[s.Length];
			for (int i = 0; i < s.Length; ++i)
			{
				char c = s[i];
				// A surrogate pair yields two '?' bytes.
				if (c <= 127)
					bytes[i] = (byte)c;
				else
					bytes[i] = (byte)'?';
			}
			return bytes;
		}
		
		public static string GetString(byte[] bytes)
		{
			var s = new StringBuilder(bytes.Length);
			foreach (byte b in bytes)
				s.Append((char)(b <= 127 ? b : (byte)'?'));
			return s.ToString();
		}
	}
}
