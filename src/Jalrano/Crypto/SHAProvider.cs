/*
 * Computes SHA-1 over text or bytes and returns the 20-byte digest.
 */
using System.Security.Cryptography;
using System.Text;

namespace Jalrano.Crypto
{
    public class SHAProvider
    {
        public static SHAProvider Instance { get; } = new SHAProvider();

        public byte[] Sha1Bytes(string text)
        {
            // Text is encoded as UTF-8 first, so the same string always gives the same digest.
            return Sha1Bytes(Encoding.UTF8.GetBytes(text));
        }

        public byte[] Sha1Bytes(byte[] data)
        {
            return SHA1.HashData(data);
        }
    }
}
