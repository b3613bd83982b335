/*
 * Checks the patch file round trip in a temp folder. Write must list only the three game files,
 * with sizes and MD5 hashes. After one file is changed and one deleted, Read returns URLs for
 * those two only.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Xunit;

namespace pryHandlers.Tests
{
    public class clsXMLTests
    {
        [Fact]
        public void WriteListsTheGameFilesAndReadReturnsTheChangedAndMissingOnes()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "sub")).Parent.FullName;
            foreach (string name in new[] { "a.bin", "b.bin", "sub/x.bin", "PatchGen.exe", "pryHandlers.dll" })
                File.WriteAllText(Path.Combine(dir, name), name);
            Directory.SetCurrentDirectory(dir);
            // Empty console input means any Console read inside Write gets end of input instead of
            // blocking.
            Console.SetIn(new StringReader(""));
            new clsXML().Write();

            PatchInfo info;
            using (var reader = new StreamReader("patch.xml"))
                info = (PatchInfo)new XmlSerializer(typeof(PatchInfo)).Deserialize(reader);
            Assert.Equal(new[] { "/a.bin", "/b.bin", "/sub/x.bin" }, info.Items.Select(i => i.FILENAME).OrderBy(n => n));
            foreach (var node in info.Items)
            {
                byte[] content = File.ReadAllBytes(dir + node.FILENAME);
                Assert.Equal(content.Length, node.SIZE);
                // CHECKSUM is the uppercase hex MD5 with the dashes removed.
                Assert.Equal(BitConverter.ToString(MD5.Create().ComputeHash(content)).Replace("-", ""), node.CHECKSUM);
            }

            File.WriteAllText("a.bin", "changed");
            File.Delete("sub/x.bin");
            Assert.Equal(new[] { "http://u/a.bin", "http://u/sub/x.bin" }, new clsXML().Read("http://u").OrderBy(u => u));
            // 19 is the sum of the listed sizes of all three entries: a.bin 5 + b.bin 5 +
            // sub/x.bin 9. It counts every entry, not just the changed ones.
            Assert.Equal(19, new clsXML().TotalFileSize());
        }
    }
}
