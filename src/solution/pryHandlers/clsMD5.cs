/*
 * Computes a file's MD5 hash as 32 uppercase hex characters. BitConverter emits dash-separated
 * pairs such as "AB-CD", and the dashes are stripped.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace pryHandlers
{
    class clsMD5
    {
        public string GetMD5(string fileName)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = System.IO.File.OpenRead(fileName))
                {
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
                }
            }
        }
    }
}
