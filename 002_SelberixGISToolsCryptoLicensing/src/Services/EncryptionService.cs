/*
 * Encrypts license text with AES in CBC mode under a key that is RSA-decrypted from an embedded
 * resource. It decrypts from Base64 ciphertext plus a Base64 RSA-encrypted AES key. The ciphertext
 * layout is the IV followed by the AES output, and decryption reads the IV back from the front.
 * Both directions unwrap the AES key with the same RSA private key from resources.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Selberix.GISTools.CryptoLicensing.Properties;

namespace Selberix.GISTools.CryptoLicensing.Services
{
    public interface IEncryptionService
    {
        string EncryptString(string input);
        string DecryptString(string input, string key);
    }


    internal class EncryptionService : IEncryptionService
    {
        public string EncryptString(string input)
        {
            // The UTF-8 bytes are encrypted and then Base64-encoded, so the license travels as
            // plain text.
            return Convert.ToBase64String(EncryptAES(Encoding.UTF8.GetBytes(input)));
        }

        public string DecryptString(string encryptedText, string key)
        {
            // The ciphertext is decoded here, and the key argument is decoded separately and
            // RSA-decrypted in DecryptAES to give the AES key.
            var encryptionKey = Convert.FromBase64String(encryptedText);
            var aesKeyAndIv = Convert.FromBase64String(key);
            return DecryptAES(encryptionKey, aesKeyAndIv);
        }


        private static byte[] EncryptAES(byte[] toEncryptAES)
        {
            // The AES key comes from resources rather than from a caller, which is why
            // EncryptString takes no key.
            var encryptedEncryptionKey = Convert.FromBase64String(Resources.EncryptedEncryptionKey);
            // A new provider starts with a random IV, so encrypting the same text twice gives
            // different output.
            using (var rm = new AesCryptoServiceProvider())
            {
                rm.Key = RSADecrypt(encryptedEncryptionKey);
                rm.Mode = CipherMode.CBC;
                rm.Padding = PaddingMode.PKCS7;

                using (ICryptoTransform ce = rm.CreateEncryptor(rm.Key, rm.IV))
                using (MemoryStream mStream = new MemoryStream())
                {
                    // The IV is written unencrypted before the ciphertext so that DecryptAES can
                    // read it back.
                    mStream.Write(rm.IV, 0, rm.IV.Length);

                    using (CryptoStream cStream = new CryptoStream((Stream)mStream, ce, CryptoStreamMode.Write))
                    {
                        cStream.Write(toEncryptAES, 0, toEncryptAES.Length);
                        // FlushFinalBlock writes the final PKCS7-padded block; e.g. 40 bytes of
                        // text pad to 48, giving 64 bytes with the 16-byte IV.
                        cStream.FlushFinalBlock();
                    }

                    return mStream.ToArray();
                }

            }
        }

        private static string DecryptAES(byte[] toDecryptAES, byte[] AESKeyAndIV)
        {
            var decryptionKey = RSADecrypt(AESKeyAndIV);

            using (AesCryptoServiceProvider rm = new AesCryptoServiceProvider())
            {
                rm.Key = decryptionKey;
                rm.Mode = CipherMode.CBC;
                rm.Padding = PaddingMode.PKCS7;

                using (var mStream = new MemoryStream(toDecryptAES))
                {
                    // This reads the provider's IV length, 16 bytes for AES, and leaves the stream
                    // at the start of the ciphertext for the CryptoStream.
                    byte[] iv = new byte[rm.IV.Length];
                    mStream.Read(iv, 0, rm.IV.Length);
                    rm.IV = iv;

                    using (ICryptoTransform ce = rm.CreateDecryptor(rm.Key, rm.IV))
                    using (CryptoStream cStream = new CryptoStream((Stream)mStream, ce, CryptoStreamMode.Read))
                    {
                        // The buffer is sized to the whole input, which is larger than the
                        // plaintext, and count gives the real decrypted length.
                        byte[] toDecryptRM = new byte[toDecryptAES.Length];
                        var count = cStream.Read(toDecryptRM, 0, toDecryptAES.Length);
                        return Encoding.UTF8.GetString(toDecryptRM, 0, count);
                    }
                }
            }
        }

        private static byte[] RSADecrypt(byte[] toDecryptRSA)
        {
            byte[] result;
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(Resources.PrivateKeyXmlString);
                // The false argument selects PKCS#1 v1.5 padding; a wrong key or corrupt data
                // throws, and the LicenseController callers catch it.
                result = rsa.Decrypt(toDecryptRSA, false);
            }
            return result;
        }
    }
}
