/*
 * Loads an image file from disk into a Texture2D and turns byte arrays into lowercase hexadecimal
 * text. Both helpers are static and need no instance, while Awake only stores the most recently
 * woken component in Instance.
 */
using UnityEngine;
using System.IO;

public class LoadSaveImage : MonoBehaviour
{
    public static LoadSaveImage Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Load image to Texture2D
    /// </summary>
    public static Texture2D LoadAvatar(string filePath)
    {
        Texture2D tex = null;
        if (File.Exists(filePath))
        {
            // Stream.Read may return fewer bytes than asked for, so the loop keeps reading until
            // the buffer is full. A zero return ends the loop early and leaves the rest of the
            // buffer zeroed.
            var stream = File.OpenRead(filePath);
            var fileData = new byte[stream.Length];
            var remaining = (int)stream.Length;
            var offset = 0;
            while (remaining > 0)
            {
                var read = stream.Read(fileData, offset, remaining);
                if (read == 0) break;
                offset += read;
                remaining -= read;
            }
            stream.Close();
            // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
            // decoded image.
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
        }
        return tex;
    }

    public static string ToHexString(byte[] bytes)
    {
        if (bytes == null) return null;
        if (bytes.Length == 0) return string.Empty;
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        foreach (byte b in bytes)
        {
            // Each byte becomes exactly two digits, so 0x0A gives "0a" and three bytes give six
            // characters.
            s.Append(b.ToString("x2"));
        }
        return s.ToString();
    }
}
