/*
 * Defines the patch.xml schema (a PATCHINFO root of PATCHNODE entries holding file name, size and
 * MD5 checksum) and reads and writes it with XmlSerializer. Write builds the manifest by hashing
 * files under the current directory. Read compares a downloaded manifest against local files and
 * returns URLs for those missing or changed. TotalFileSize and CurrentFileSize supply the byte
 * counts behind overall progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net;

namespace pryHandlers
{
    [XmlRoot("PATCHINFO")]
    public class PatchInfo
    {
        public PatchInfo() { Items = new List<PatchNode>(); }

        [XmlElement("PATCHNODE")]
        public List<PatchNode> Items { get; set; }
    }

    public class PatchNode
    {
        [XmlElement("FILENAME")]
        public string FILENAME { get; set; }

        [XmlElement("SIZE")]
        public long SIZE { get; set; }

        [XmlElement("CHECKSUM")]
        public string CHECKSUM { get; set; }
    }

    public class clsXML
    {
        DirectoryInfo dirInfo = new DirectoryInfo(Directory.GetCurrentDirectory());
        XmlSerializer ser = new XmlSerializer(typeof(PatchInfo));
        clsMD5 md5 = new clsMD5();
        PatchInfo patchinfo = new PatchInfo();

        public void Write()
        {
            using (TextWriter writer = new StreamWriter("patch.xml"))
            {
                foreach (var file in dirInfo.GetFiles("*", SearchOption.AllDirectories))
                {
                    if (file.Name == "patch.xml" || file.Name == "PatchGen.exe" || file.Name == "pryHandlers.dll")
                        continue;
                    // C:\game\system\a.mrs under C:\game becomes "/system/a.mrs". The leading
                    // slash lets Read append it directly to a base URL or to the local directory.
                    string fileName = file.FullName.Remove(0, Directory.GetCurrentDirectory().Length).Replace(@"\", "/");
                    Console.WriteLine(fileName);
                    patchinfo.Items.Add(new PatchNode() { FILENAME = fileName, SIZE = file.Length, CHECKSUM = md5.GetMD5(file.FullName) });
                }

                ser.Serialize(writer, patchinfo);
                Console.WriteLine("Patch generado correctamente.");
                Console.ReadLine();
            }
        }

        public List<string> Read(string URL)
        {
            List<string> fUrls = new List<string>();
            using (TextReader reader = new StreamReader("patch.xml"))
            {
                PatchInfo info = (PatchInfo)ser.Deserialize(reader);

                foreach (var patch in info.Items)
                {
                    string filePath = Directory.GetCurrentDirectory() + patch.FILENAME;
                    // A file is queued when it is absent or its hash differs. The comparison is
                    // case-sensitive and matches because clsMD5 produces uppercase hex on both
                    // sides.
                    if (!File.Exists(filePath) || patch.CHECKSUM != md5.GetMD5(filePath))
                        fUrls.Add(URL + patch.FILENAME);                    
                }
            }
            return fUrls;
        }

        public long CurrentFileSize(string fileName)
        {
            // A HEAD request fetches only the headers. The size comes from Content-Length, and
            // fileName is relative to the update folder.
            WebRequest wr = WebRequest.Create("http://updates.example/update_gunz/" + fileName);
            wr.Method = "HEAD";
            using (WebResponse resp = wr.GetResponse())
            {
                return resp.ContentLength;
            }
        }

        /// <summary>
        /// Sums SIZE over every node in patch.xml, up-to-date files included, and re-reads the
        /// manifest on each call.
        /// </summary>
        public long TotalFileSize()
        {
            long totalSize = 0;

            using (TextReader reader = new StreamReader("patch.xml"))
            {
                PatchInfo info = (PatchInfo)ser.Deserialize(reader);

                foreach (var patch in info.Items)
                {
                    totalSize += patch.SIZE;
                }
            }
            return totalSize;
        }
    }
}
