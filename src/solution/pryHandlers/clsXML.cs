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
                    string test = file.FullName.Remove(0, Directory.GetCurrentDirectory().Count()).Replace(@"\", "/");
                    Console.WriteLine(test);
                    patchinfo.Items.Add(new PatchNode() { FILENAME = test, SIZE = file.Length, CHECKSUM = md5.GetMD5(file.FullName) });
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
                var obj = ser.Deserialize(reader);
                PatchInfo ac = (PatchInfo)obj;
                reader.Close();

                foreach (var patch in ac.Items)
                {
                    string test = Directory.GetCurrentDirectory() + patch.FILENAME;
                    if (!File.Exists(test) || patch.CHECKSUM != md5.GetMD5(test))
                        fUrls.Add(URL + patch.FILENAME);                    
                }
            }
            return fUrls;
        }

        public long CurrentFileSize(string fileName)
        {
            WebRequest wr = WebRequest.Create("http://updates.example/update_gunz/" + fileName);
            wr.Method = "HEAD";
            using (WebResponse resp = wr.GetResponse())
            {
                long contentLength = resp.ContentLength;
                return contentLength;
            }
        }

        public long TotalFileSize()
        {
            long totalSize = 0;

            using (TextReader reader = new StreamReader("patch.xml"))
            {
                var obj = ser.Deserialize(reader);
                PatchInfo ac = (PatchInfo)obj;
                reader.Close();

                foreach (var patch in ac.Items)
                {
                    totalSize += patch.SIZE;
                }
            }
            return totalSize;
        }
    }
}
