/*
 * Produces cryptographic random values and random strings, encrypts data with a password, and
 * zeroes byte arrays in place. Random strings draw one random byte per character and map it into a
 * character set chosen by `RandomInclude` flags. Each flag combination's set is built once and
 * kept in a concurrent dictionary. `CreateSecureData` derives an AES key from a password and salt
 * with `Rfc2898DeriveBytes` and returns Base64 of the IV followed by the encrypted bytes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Microsoft.KerberosAuth.KerberosAuthInterface.Logging;

namespace Microsoft.KerberosAuth.KerberosAuthInterface.Utilities
{
    public static class EncryptionManager
    {
        /// <summary>
        /// This static cache is safe to fill from several threads, but concurrent first use of a
        /// flag combination may build its set more than once.
        /// </summary>
        private static readonly ConcurrentDictionary<RandomInclude, char[]> CharacterArrays = new ConcurrentDictionary<RandomInclude, char[]>();

        /// <summary>
        /// Generates a random salt value.
        /// </summary>
        /// <returns>A cryptographically random salt value.</returns>
        public static ulong GenerateSalt()
        {
            // Eight bytes are exactly the width of one `ulong`.
            var bytes = new byte[8];

            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                rngCsp.GetBytes(bytes);
            }

            // Byte order follows the machine's endianness; any 64-bit value, including 0, can come
            // out.
            return BitConverter.ToUInt64(bytes, 0);
        }

        /// <summary>
        /// Same byte-to-character mapping as `GenerateRandomString`, but into a `SecureString` that
        /// the caller owns and must dispose. A length of 0 gives an empty read-only string, and a
        /// negative length throws when the byte array is created.
        /// </summary>
        public static SecureString GenerateRandomSecureString(RandomInclude includes, int length)
        {
            // With no flags set the set is empty, and for any `length` above 0 the modulo below
            // throws `DivideByZeroException`.
            var chars = GetCharacterSet(includes);
            
            SecureString result = null;

            try
            {
                result = new SecureString();

                using (var rngCsp = new RNGCryptoServiceProvider())
                {
                    var bytes = new byte[length];
                    rngCsp.GetBytes(bytes);

                    foreach (var randomByte in bytes)
                    {
                        // Each byte picks index byte % set size, e.g. with
                        // `AlphaLower|AlphaUpper|Number` (62 characters: a–z, A–Z, 0–9) byte 200
                        // gives 200 % 62 = 14, the character 'o'.
                        result.AppendChar(chars[randomByte % chars.Length]);
                    }
                }

                // After this, any further `AppendChar` by the caller throws.
                result.MakeReadOnly();

                return result;
            }
            catch
            {
                // On failure the partly filled secret is disposed rather than dropped, then the
                // original exception is rethrown with its stack.
                result?.Dispose();

                throw;
            }
        }

        /// <summary>
        /// Same mapping as the `SecureString` variant, but the result is an ordinary managed
        /// string.
        /// </summary>
        public static string GenerateRandomString(RandomInclude includes, int length)
        {
            var chars = GetCharacterSet(includes);
            var result = new StringBuilder(length);

            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                var bytes = new byte[length];
                rngCsp.GetBytes(bytes);

                foreach (var randomByte in bytes)
                {
                    result.Append(chars[randomByte % chars.Length]);
                }
            }

            return result.ToString();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static char[] GetCharacterSet(RandomInclude includes)
        {
            // The cached array is shared by every call with these flags, so callers must only read
            // it.
            if (CharacterArrays.ContainsKey(includes))
                return CharacterArrays[includes];

            var charSet = new List<char>();

            // Order of additions fixes each character's index and therefore which byte value
            // selects it.
            if (includes.HasFlag(RandomInclude.AlphaLower)) charSet.AddRange(CreateCharacterRange(97, 122));
            if (includes.HasFlag(RandomInclude.AlphaUpper)) charSet.AddRange(CreateCharacterRange(65, 90));
            if (includes.HasFlag(RandomInclude.Number)) charSet.AddRange(CreateCharacterRange(48, 57));
            // Four ranges give the 32 printable ASCII punctuation characters, skipping letters and
            // digits (15 + 7 + 6 + 4).
            if (includes.HasFlag(RandomInclude.Symbols))
            {
                charSet.AddRange(CreateCharacterRange(33, 47));
                charSet.AddRange(CreateCharacterRange(58, 64));
                charSet.AddRange(CreateCharacterRange(91, 96));
                charSet.AddRange(CreateCharacterRange(123, 126));
            }
            // Codes 9 to 13 plus space give six whitespace characters.
            if (includes.HasFlag(RandomInclude.Whitespace))
            {
                charSet.AddRange(CreateCharacterRange(9, 13));
                charSet.Add(' ');
            }
            // Adds all 95 printable characters, then strips nine. `RemoveAll` acts on the whole
            // list, so characters added earlier, e.g. '*' from `Symbols`, are removed too;
            // `Control` characters are added afterwards and kept.
            if (includes.HasFlag(RandomInclude.PathSafeSymbols))
            {
                charSet.AddRange(CreateCharacterRange(32, 126));
                charSet.RemoveAll(c => c == '"');
                charSet.RemoveAll(c => c == '*');
                charSet.RemoveAll(c => c == '/');
                charSet.RemoveAll(c => c == ':');
                charSet.RemoveAll(c => c == '<');
                charSet.RemoveAll(c => c == '>');
                charSet.RemoveAll(c => c == '?');
                charSet.RemoveAll(c => c == '\\');
                charSet.RemoveAll(c => c == '|');
            }
            // Control characters from 1 to 8, 14 to 31, and 127; the whitespace controls 9 to 13
            // come only from `Whitespace`, and 0 is never included.
            if (includes.HasFlag(RandomInclude.Control))
            {
                charSet.AddRange(CreateCharacterRange(1, 8));
                charSet.AddRange(CreateCharacterRange(14, 31));
                charSet.Add((char)0x7F);
            }

            // Overlapping flags (e.g. `AlphaLower` with `PathSafeSymbols`) add the same character
            // twice, which would otherwise make it twice as likely to be picked.
            charSet = charSet.Distinct().ToList();

            // If another thread stored this key first, the indexer replaces its array; reading
            // back on the next line returns whichever array is stored last.
            CharacterArrays[includes] = charSet.ToArray();

            return CharacterArrays[includes];
        }

        /// <summary>
        /// Inclusive on both ends: (48, 57) yields ten characters.
        /// </summary>
        private static IEnumerable<char> CreateCharacterRange(int start, int end)
        {
            var result = new List<char>();

            for (var c = start; c <= end; c++)
            {
                result.Add((char)c);
            }

            return result;
        }

        /// <summary>
        /// Encrypts data with AES-256 in CBC mode, using a key derived from password and salt with
        /// Rfc2898DeriveBytes. The result is Base64 text of the IV followed by the encrypted data.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public static string CreateSecureData(byte[] data, SecureString password, byte[] salt)
        {
            //Handle to unmanaged copy of SecureString for PBKDF
            IntPtr passwordBstr = IntPtr.Zero;

            // The `finally` frees the unmanaged password copy even when a check, key derivation or
            // encryption throws.
            try
            {
                // A null `password` makes `SecureStringToBSTR` throw `ArgumentNullException` as
                // well.
                if (data == null)
                    throw new ArgumentNullException("data");

                // Copy SecureString passwd into BSTR and pin in memory
                passwordBstr = Marshal.SecureStringToBSTR(password);

                // Unprotect and copy BSTR to managed memory so that it can be fed to Rfc2898DeriveBytes
                var passwordText = Marshal.PtrToStringBSTR(passwordBstr);

                // Derive key from password using PBKDF
                using (var dk = new Rfc2898DeriveBytes(passwordText, salt))
                {
                    // Use key to encrypt info using AES
                    using (var aes = new AesManaged())
                    {
                        // A 256-bit key means `GetBytes` is asked for 32 bytes; a 128-bit block
                        // means the IV is 16 bytes.
                        aes.KeySize = 256;
                        aes.BlockSize = 128;
                        aes.Mode = CipherMode.CBC;

                        aes.Key = dk.GetBytes(aes.KeySize / 8);
                        
                        // No IV is set, so AesManaged's randomly generated IV is used. It is written
                        // in front of the encrypted data, since decrypting the result needs it.
                        using (var encryptor = aes.CreateEncryptor())
                        {
                            // Default PKCS7 padding rounds up to the next whole block, e.g. 20
                            // input bytes become 32; with the IV that is 48 bytes, or 64 Base64
                            // characters.
                            var dataBytes = encryptor.TransformFinalBlock(data, 0, data.Length);
                            // Decrypting must split off the first 16 decoded bytes as the IV and
                            // derive the key from the same password and salt.
                            return Convert.ToBase64String(aes.IV.Concat(dataBytes).ToArray());
                        }
                    }
                }
            }
            finally
            {
                // `ZeroFreeBSTR` overwrites the unmanaged copy before freeing it.
                if (passwordBstr != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(passwordBstr);
                }
            }
        }

        /// <summary>
        /// Zeroes each inner array in place; a null inner array throws `NullReferenceException`
        /// partway, leaving earlier arrays already cleared.
        /// </summary>
        public static void ZeroByteArray(byte[][] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            foreach (var array in data)
            {
                for (var i = 0; i < array.Length; i++)
                {
                    array[i] = 0;
                }
            }
        }

        /// <summary>
        /// Clears the caller's array in place; its previous contents cannot be recovered
        /// afterwards.
        /// </summary>
        public static void ZeroByteArray(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            for (var i = 0; i < data.Length; i++)
            {
                data[i] = 0;
            }
        }
    }
}
