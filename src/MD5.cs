/*
 * Hashes a whole file with MD5, reading it as a stream, and returns the digest as 32 lowercase hex
 * digits, the form the index's MD5 values are compared in.
 */
using System;
using System.IO;

namespace SELDAVO
{
    public static class MD5
    {
        /// <summary>
        /// Lowercase hex MD5 of the file's bytes.
        /// </summary>
        public static string GetMD5(string path)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
