/*
 * Static helpers that turn strings or byte arrays into checksums, digests, ciphertext and salted
 * password hashes. Each call creates and disposes its own .NET provider, so calls share no state.
 * String overloads encode text as UTF-8, or UTF-16 for passwords, pass the bytes to the byte-array
 * overload of the same name, and render the result as lowercase hex or Base64. Each decrypt
 * overload reverses its matching encrypt overload step by step, so a value only round-trips when
 * both sides use the same key, IV, mode and encoding. GenerateSalt produces the Base64 salt that
 * EncodePassword decodes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Quant.Core.Security
{
    /// <summary>
    /// Every member is static, so the class is used without constructing an instance.
    /// </summary>
    public class SecurityHelper
    {
        #region CRC32

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CRC32(string value)
        {
            using (var crc32 = new CRC32())
            {
                // BitConverter writes uppercase pairs joined by dashes; for example, bytes
                // 0x0A,0xFF give "0A-FF". Stripping the dashes and lowering the case gives "0aff",
                // the same shape BytesToHex produces for the other digests.
                return BitConverter.ToString(crc32.ComputeHash(Encoding.UTF8.GetBytes(value))).Replace("-", "").ToLower();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CRC32(byte[] buffer)
        {
            using (var crc32 = new CRC32())
            {
                return BitConverter.ToString(crc32.ComputeHash(buffer)).Replace("-", "").ToLower();
            }
        }
        #endregion

        #region MD5

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string MD5(string value)
        {
            // The 16-byte MD5 digest becomes 32 lowercase hex characters, and the DES passphrase
            // overloads cut their key from this string.
            return BytesToHex(SecurityHelper.MD5((Encoding.UTF8.GetBytes(value))));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] MD5(byte[] buffer)
        {
            // New MD5 Service Provider
            using (var md5 = new MD5CryptoServiceProvider())
            {
                return md5.ComputeHash(buffer);
            }
        }
        #endregion

        #region SHA1

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SHA1(string value)
        {
            // SHA-1 digests are 20 bytes, so the hex string is 40 characters long.
            return BytesToHex(SecurityHelper.SHA1(Encoding.UTF8.GetBytes(value)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SHA1(byte[] buffer)
        {
            // New SHA1 Service Provider
            using (var sha1 = new SHA1CryptoServiceProvider())
            {
                return sha1.ComputeHash(buffer);
            }
        }
        #endregion

        #region SHA256

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SHA256(string value)
        {
            // SHA-256 digests are 32 bytes, so the hex string is 64 characters long.
            return BytesToHex(SecurityHelper.SHA256(Encoding.UTF8.GetBytes(value)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SHA256(byte[] buffer)
        {
            // New SHA256 Service Provider
            using (var sha256 = new SHA256CryptoServiceProvider())
            {
                return sha256.ComputeHash(buffer);
            }
        }
        #endregion

        #region SHA512
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string SHA512(string value)
        {
            // SHA-512 digests are 64 bytes, so the hex string is 128 characters long.
            return BytesToHex(SecurityHelper.SHA512(Encoding.UTF8.GetBytes(value)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SHA512(byte[] buffer)
        {
            // New SHA512 Service Provider
            using (var sha512 = new SHA512CryptoServiceProvider())
            {
                return sha512.ComputeHash(buffer);
            }
        }
        #endregion

        #region DES
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DESEncrypt(string text, string key)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            // The key is the first 8 hex characters of the passphrase's MD5, each one a single
            // UTF-8 byte, giving the 8 bytes DES requires. The same bytes serve as the IV, and
            // DESDecrypt(string, string) derives them identically, so the pair round-trips.
            byte[] desKey = Encoding.UTF8.GetBytes(MD5(key).Substring(0, 8));
            return Convert.ToBase64String(SecurityHelper.DESEncrypt(buffer, desKey, desKey, CipherMode.CBC));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DESEncrypt(string text, string key, string iv, CipherMode mode)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            // Key and IV arrive as Base64 and must each decode to 8 bytes, otherwise the provider
            // rejects them when they are assigned.
            byte[] desKey = Convert.FromBase64String(key);
            byte[] desIV = Convert.FromBase64String(iv);
            return Convert.ToBase64String(SecurityHelper.DESEncrypt(buffer, desKey, desIV, mode));
        }
    
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] DESEncrypt(byte[] buffer, byte[] key, byte[] iv, CipherMode mode)
        {
            using (var provider = new DESCryptoServiceProvider())
            {
                provider.Key = key;
                provider.IV = iv;
                provider.Mode = mode;
                // TransformFinalBlock processes the whole buffer in one call and applies the
                // provider's default padding. In CBC or ECB mode the output is the input rounded
                // up to the next 8-byte block: 5 bytes give 8, and 8 bytes give 16.
                return provider.CreateEncryptor().TransformFinalBlock(buffer, 0, buffer.Length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DESDecrypt(string text, string key)
        {
            // The input must be Base64 of ciphertext from DESEncrypt(string, string), because the
            // key and IV are rebuilt from the passphrase exactly as there.
            byte[] buffer = Convert.FromBase64String(text);
            byte[] desKey = Encoding.UTF8.GetBytes(MD5(key).Substring(0, 8));
            byte[] clearText = SecurityHelper.DESDecrypt(buffer, desKey, desKey, CipherMode.CBC);
            return Encoding.UTF8.GetString(clearText);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DESDecrypt(string text, string key, string iv, CipherMode mode)
        {
            byte[] buffer = Convert.FromBase64String(text);
            byte[] desKey = Convert.FromBase64String(key);
            byte[] desIV = Convert.FromBase64String(iv);
            byte[] clearText = SecurityHelper.DESDecrypt(buffer, desKey, desIV, mode);
            return Encoding.UTF8.GetString(clearText);
        }
      
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] DESDecrypt(byte[] buffer, byte[] key, byte[] iv, CipherMode mode)
        {
            using (var provider = new DESCryptoServiceProvider())
            {
                provider.Key = key;
                provider.IV = iv;
                provider.Mode = mode;
                // A wrong key, IV or mode usually surfaces here as a CryptographicException from
                // the padding check rather than as garbled text.
                return provider.CreateDecryptor().TransformFinalBlock(buffer, 0, buffer.Length);
            }
        }
        #endregion

        #region 3DES
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TripleDESEncrypt(string text, string key, string iv, CipherMode mode)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            // Triple DES takes a 16- or 24-byte key and an 8-byte IV, both decoded here from
            // Base64.
            byte[] keyBytes = Convert.FromBase64String(key);
            byte[] ivBytes = Convert.FromBase64String(iv);

            return Convert.ToBase64String(SecurityHelper.TripleDESEncrypt(buffer, keyBytes, ivBytes, mode));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] TripleDESEncrypt(byte[] buffer, byte[] key, byte[] iv, CipherMode mode)
        {
            using (var provider = new TripleDESCryptoServiceProvider())
            {
                provider.Key = key;
                provider.IV = iv;
                provider.Mode = mode;
                // As with DES, padding makes the output a whole number of 8-byte blocks.
                return provider.CreateEncryptor().TransformFinalBlock(buffer, 0, buffer.Length);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TripleDESDecrypt(string text, string key, string iv, CipherMode mode)
        {
            byte[] buffer = Convert.FromBase64String(text);
            byte[] keyBytes = Convert.FromBase64String(key);
            byte[] ivBytes = Convert.FromBase64String(iv);
            byte[] clearText = SecurityHelper.TripleDESDecrypt(buffer, keyBytes, ivBytes, mode);

            return Encoding.UTF8.GetString(clearText);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] TripleDESDecrypt(byte[] buffer, byte[] key, byte[] iv, CipherMode mode)
        {
            using (var provider = new TripleDESCryptoServiceProvider())
            {
                provider.Key = key;
                provider.IV = iv;
                provider.Mode = mode;
                return provider.CreateDecryptor().TransformFinalBlock(buffer, 0, buffer.Length);
            }
        }
        #endregion

        #region RSA Encrypt & Decrypt
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] RSAEncrypt(byte[] dataToBeEncrypted, string xmlPublicKey)
        {
            using (var provider = new RSACryptoServiceProvider())
            {
                // Encryption needs only the public parameters, though the XML may also carry
                // private ones.
                provider.FromXmlString(xmlPublicKey);
                // Passing false selects PKCS#1 v1.5 padding instead of OAEP. That limits one call
                // to the key size in bytes minus 11, for example 245 bytes for a 2048-bit key, and
                // longer input throws.
                return provider.Encrypt(dataToBeEncrypted, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RSAEncrypt(string stringToBeEncrypted, string xmlPublicKey)
        {
            return Convert.ToBase64String(RSAEncrypt(Encoding.UTF8.GetBytes(stringToBeEncrypted), xmlPublicKey));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] RSADecrypt(byte[] dataToBeDecrypted, string xmlPrivateKey)
        {
            using (var provider = new RSACryptoServiceProvider())
            {
                // This XML must include the private parameters, or the decryption fails.
                provider.FromXmlString(xmlPrivateKey);
                // The padding flag must match the false that RSAEncrypt uses.
                return provider.Decrypt(dataToBeDecrypted, false);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RSADecrypt(string stringToBeDecrypted, string xmlPrivateKey)
        {
            // The input is the Base64 string that RSAEncrypt(string, string) returns.
            byte[] buffer = Convert.FromBase64String(stringToBeDecrypted);
            return Encoding.UTF8.GetString(RSADecrypt(buffer, xmlPrivateKey));
        }
        #endregion

        #region Base64 随机加盐
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string EncodePassword(string password, string salt)
        {
            // Passwords are encoded as UTF-16 (Encoding.Unicode), not the UTF-8 used elsewhere, so
            // any check must encode the same way to reproduce the hash.
            byte[] passwordBytes = Encoding.Unicode.GetBytes(password);
            byte[] saltBytes = Convert.FromBase64String(salt);
            // The buffer holds the salt bytes first and the password bytes after them. Reversing
            // this order changes every hash, so stored values would no longer match.
            byte[] totalBytes = new byte[saltBytes.Length + passwordBytes.Length];

            Buffer.BlockCopy(saltBytes, 0, totalBytes, 0, saltBytes.Length);
            Buffer.BlockCopy(passwordBytes, 0, totalBytes, saltBytes.Length, passwordBytes.Length);

            // The 20-byte SHA-1 digest becomes a 28-character Base64 string. The same password and
            // salt always yield the same string, which is what allows a stored value to be
            // compared.
            return Convert.ToBase64String(
                HashAlgorithm.Create("sha1").ComputeHash(totalBytes));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GenerateSalt()
        {
            byte[] buffer = new byte[16];
            // Fills the buffer from a cryptographic random generator, so repeated calls give
            // unrelated salts.
            new RNGCryptoServiceProvider().GetBytes(buffer);
            // Sixteen bytes encode to 24 Base64 characters ending in "==", which EncodePassword
            // decodes back to the same 16 bytes.
            return Convert.ToBase64String(buffer);
        }
        #endregion

        #region UTILITY METHODS

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string BytesToHex(byte[] buffer)
        {
            var result = new StringBuilder();
            for (int i = 0; i < buffer.Length; i++)
            {
                // The x2 format pads each byte to two lowercase hex digits, so 0x0A becomes "0a",
                // not "a". The output is therefore always twice the byte count in length.
                result.AppendFormat("{0:x2}", buffer[i]);
            }
            return result.ToString();
        }

        #endregion
    }

}
