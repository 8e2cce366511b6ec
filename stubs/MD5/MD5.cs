// Replaces GregoryAdam.Base.Security.Hashing.MD5 (a managed MD5 library): hands on to
// System.Security.Cryptography.MD5 over the UTF-8 bytes of the text.
using System.Text;

namespace GregoryAdam.Base.Security.Hashing
{
    public class MD5
    {
        public byte[] Hash(string text)
        {
            return System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
        }
    }
}
