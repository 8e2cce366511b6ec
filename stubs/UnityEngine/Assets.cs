// Stand-in for Unity's asset types and Resources (the host, not a rebuilt engine): Texture, Texture2D
// (LoadImage keeps the bytes), TextAsset, and Resources.Load reading Host.ResourcesPath.
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		byte[] data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Keeps the bytes; a PNG header gives the size.
		public bool LoadImage(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0)
				return false;
			data = bytes;
			// Only a PNG header sets the size, and any non-empty bytes succeed; Unity decodes JPEG
			// too and rejects bad data.
			if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
			{
				width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
				height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			// Gives the loaded bytes, possibly JPEG or null; Unity encodes a new PNG.
			return data;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(byte[] bytes)
		{
			data = bytes ?? new byte[0];
		}

		public string text
		{
			get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public static class Resources
	{
		static readonly string[] TextExtensions = { ".json", ".txt", ".bytes" };
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

		public static Object Load(string path)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string basePath = Path.Combine(Host.ResourcesPath, path);
			foreach (string ext in TextExtensions)
				if (File.Exists(basePath + ext))
					return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = Path.GetFileName(path) };
			foreach (string ext in ImageExtensions)
			{
				if (File.Exists(basePath + ext))
				{
					Texture2D tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
					tex.LoadImage(File.ReadAllBytes(basePath + ext));
					return tex;
				}
			}
			return null;
		}
	}
}
