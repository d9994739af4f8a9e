/*
 * Checks the hashing, symmetric and RSA encryption and salted passwords in SecurityHelper. The
 * string hash overloads return lowercase hex. The byte-array overloads return raw digest bytes,
 * which Hex converts for comparison. Decrypting with the wrong key counts as a failure either when
 * it throws a CryptographicException or when its output differs from the plaintext, and
 * AssertFails accepts both.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Quant.Core.Security;
using Xunit;

namespace Quant.Core.Tests
{
    public class SecurityHelperTests
    {
        [Fact]
        public void HashesGiveStandardDigests()
        {
            byte[] abc = Encoding.UTF8.GetBytes("abc");
            // The expected values are fixed digests of these inputs, so any change to text
            // encoding, byte order or hex casing breaks them.
            Assert.Equal("cbf43926", SecurityHelper.CRC32("123456789"));
            Assert.Equal("352441c2", SecurityHelper.CRC32(abc));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", SecurityHelper.MD5("abc"));
            // The byte overload returns digest bytes that must match the string overload's hex
            // once converted.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Hex(SecurityHelper.MD5(abc)));
            Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", SecurityHelper.SHA1("abc"));
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", SecurityHelper.SHA256("abc"));
            Assert.Equal("ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f",
                SecurityHelper.SHA512("abc"));
            Assert.Equal(SecurityHelper.SHA512("abc"), Hex(SecurityHelper.SHA512(abc)));
        }

        [Fact]
        public void DesWithPasswordRoundTripsAndRefusesAnotherPassword()
        {
            // The text includes Chinese characters, so encryption and decryption must use the same
            // text encoding for the round trip to hold.
            string cipher = SecurityHelper.DESEncrypt("下单 order 100", "secret");
            Assert.Equal("下单 order 100", SecurityHelper.DESDecrypt(cipher, "secret"));
            AssertFails(() => SecurityHelper.DESDecrypt(cipher, "other"), "下单 order 100");
        }

        [Fact]
        public void DesAndTripleDesWithKeyIvAndModeRoundTrip()
        {
            // Key and IV are Base64 of 8 raw bytes, the DES key and block size.
            string key = Convert.ToBase64String(Encoding.ASCII.GetBytes("12345678"));
            string iv = Convert.ToBase64String(Encoding.ASCII.GetBytes("87654321"));
            string cipher = SecurityHelper.DESEncrypt("text", key, iv, CipherMode.CBC);
            Assert.Equal("text", SecurityHelper.DESDecrypt(cipher, key, iv, CipherMode.CBC));
            string wrong = Convert.ToBase64String(Encoding.ASCII.GetBytes("abcdefgh"));
            AssertFails(() => SecurityHelper.DESDecrypt(cipher, wrong, iv, CipherMode.CBC), "text");

            // Triple DES takes a 24-byte key; the 8-byte IV is passed even in ECB mode, which does
            // not use an IV.
            string key3 = Convert.ToBase64String(Encoding.ASCII.GetBytes("0123456789abcdefghijklmn"));
            string cipher3 = SecurityHelper.TripleDESEncrypt("text", key3, iv, CipherMode.ECB);
            Assert.NotEqual(cipher, cipher3);
            Assert.Equal("text", SecurityHelper.TripleDESDecrypt(cipher3, key3, iv, CipherMode.ECB));
        }

        [Fact]
        public void RsaWithXmlKeysRoundTripsAndRefusesAnotherKey()
        {
            string privateKey, publicKey, otherKey;
            // ToXmlString(true) includes the private parameters and false only the public ones;
            // encryption takes the public key and decryption the private one.
            using (var rsa = new RSACryptoServiceProvider(1024)) { privateKey = rsa.ToXmlString(true); publicKey = rsa.ToXmlString(false); }
            using (var rsa = new RSACryptoServiceProvider(1024)) { otherKey = rsa.ToXmlString(true); }

            string cipher = SecurityHelper.RSAEncrypt("账户密码", publicKey);
            Assert.Equal("账户密码", SecurityHelper.RSADecrypt(cipher, privateKey));
            AssertFails(() => SecurityHelper.RSADecrypt(cipher, otherKey), "账户密码");
        }

        [Fact]
        public void SaltedPasswordDependsOnPasswordAndSalt()
        {
            string salt = SecurityHelper.GenerateSalt();
            string other = SecurityHelper.GenerateSalt();
            // GenerateSalt returns Base64 of 16 bytes, and two calls differ.
            Assert.Equal(16, Convert.FromBase64String(salt).Length);
            Assert.NotEqual(salt, other);
            // EncodePassword is deterministic for a given password and salt, and its result
            // changes when either one changes.
            Assert.Equal(SecurityHelper.EncodePassword("pwd", salt), SecurityHelper.EncodePassword("pwd", salt));
            Assert.NotEqual(SecurityHelper.EncodePassword("pwd", salt), SecurityHelper.EncodePassword("pwd", other));
            Assert.NotEqual(SecurityHelper.EncodePassword("pwd", salt), SecurityHelper.EncodePassword("pwe", salt));
        }

        /// <summary>
        /// 错误的密钥：解密抛出异常，或得不到原文
        /// </summary>
        private static void AssertFails(Func<string> decrypt, string clearText)
        {
            // The result stays null if decryption throws, and null never equals the clear text, so
            // both failure modes pass.
            string result = null;
            try { result = decrypt(); } catch (CryptographicException) { }
            Assert.NotEqual(clearText, result);
        }

        private static string Hex(byte[] bytes)
        {
            // BitConverter gives dash-separated uppercase pairs; stripping the dashes and lowering
            // the case matches the string hash format.
            return BitConverter.ToString(bytes).Replace("-", "").ToLower();
        }
    }
}
