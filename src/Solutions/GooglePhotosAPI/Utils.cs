/*
 * Static helpers for time and encoding: the current Unix time in seconds, random URL-safe strings,
 * SHA-256 hashes and base64url encoding.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Solutions.GooglePhotosAPI {
    public class Utils {
        /// <summary>
        /// Whole seconds since the Unix epoch in UTC; the int cast drops the fraction.
        /// </summary>
        public static int Now() {
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// Fills length bytes from a cryptographic generator and encodes them, so 32 bytes give 43
        /// characters and 0 gives an empty string.
        /// </summary>
        public static string RandomDataBase64Url(uint length) {
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) {
                byte[] bytes = new byte[length]; 
                rng.GetBytes(bytes);
                return Base64UrlencodeNoPadding(bytes);
            }
        }

        /// <summary>
        /// Returns the SHA256 hash of the input string.
        /// </summary>
        public static byte[] Sha256(string inputStirng) {
            // Each character becomes one ASCII byte before hashing, and the hash is always 32
            // bytes.
            var bytes = Encoding.ASCII.GetBytes(inputStirng);
            using (var sha256 = new SHA256Managed()) {
                return sha256.ComputeHash(bytes);
            }
        }

        /// <summary>
        /// For example, the bytes FB FF encode to +/8=, which becomes -_8 after the swaps and the
        /// padding strip.
        /// </summary>
        public static string Base64UrlencodeNoPadding(byte[] buffer) {
            var base64 = Convert.ToBase64String(buffer);

            // Converts base64 to base64url.
            base64 = base64.Replace("+", "-");
            base64 = base64.Replace("/", "_");
            // Strips padding.
            base64 = base64.Replace("=", string.Empty);

            return base64;
        }
    }
}
