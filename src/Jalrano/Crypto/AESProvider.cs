/*
 * Runs AES encryption and decryption on byte arrays with PKCS7 padding, using ECB mode when no IV
 * is given and CBC otherwise.
 */
using System.Security.Cryptography;

namespace Jalrano.Crypto
{
    /// <summary>
    /// AES 加解密，PKCS7 填充；不给 iv 时用 ECB，给 iv 时用 CBC
    /// </summary>
    public class AESProvider
    {
        public static AESProvider Instance { get; } = new AESProvider();

        public byte[] EncryptBytes(byte[] data, byte[] key, byte[] iv)
        {
            using var aes = Aes.Create();
            // The key must be 16, 24 or 32 bytes. Otherwise setting it throws.
            aes.Key = key;
            // In CBC mode the IV must be 16 bytes. Decryption needs the same key and IV.
            return iv == null ? aes.EncryptEcb(data, PaddingMode.PKCS7) : aes.EncryptCbc(data, iv, PaddingMode.PKCS7);
        }

        public byte[] DecryptBytes(byte[] data, byte[] key, byte[] iv)
        {
            using var aes = Aes.Create();
            aes.Key = key;
            // Throws when the data has the wrong length or the padding does not check out, which
            // happens with the wrong key or IV.
            return iv == null ? aes.DecryptEcb(data, PaddingMode.PKCS7) : aes.DecryptCbc(data, iv, PaddingMode.PKCS7);
        }
    }
}
