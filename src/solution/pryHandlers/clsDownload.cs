/*
 * Downloads a game update and then launches the game. Start fetches patch.xml, asks clsXML which
 * files are missing or changed, and queues their URLs. Files are fetched one at a time: each
 * WebClient completion callback calls DownloadFile again to dequeue the next URL. When the queue
 * is empty, the chain ends by calling MakeSerialKey, starting Gunz.exe and exiting. The public
 * string and progress fields are updated for display, and any failure shows a message box and
 * exits the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace pryHandlers
{
    public class clsDownload
    {
        /// <summary>
        /// Cleared while a download chain runs and set back to true once the queue is empty.
        /// </summary>
        public bool bEnabled = true;
        private string URL = "http://updates.example/update_gunz";
        private Queue<string> _downloadUrls = new Queue<string>();
        public string strState = "";
        public string strFileName = "";
        public string strMBLeft = "";
        private clsXML reader;
        private WebClient client;
        // progress
        public Int32 currentProgress;
        public Int32 totalProgress;
        /// <summary>
        /// Running sum of the Content-Length values of files dequeued so far.
        /// </summary>
        private long totalSize = 0;

        [DllImport("Launcher.dll", EntryPoint = "MakeSerialKey")]
        private static extern Boolean MakeSerialKey();



        /// <summary>
        /// Queues every URL, then starts only the first transfer; each later one is started from
        /// client_DownloadFileCompleted.
        /// </summary>
        private void downloadFile(IEnumerable<string> urls)
        {
            foreach (string url in urls)
            {
                _downloadUrls.Enqueue(url);
            }
            bEnabled = false;
            DownloadFile();
        }

        private void DownloadFile()
        {
            if (_downloadUrls.Any())
            {
                reader = new clsXML();
                using (client = new WebClient())
                {
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                    client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
                    string url = _downloadUrls.Dequeue();
                    // With url = URL + "/system/a.mrs", fileName is "system/a.mrs", actualName is
                    // "a.mrs" and DIR is "system/". A root file such as "/Gunz.exe" gives DIR "",
                    // so no directory is created.
                    string fileName = url.Replace(URL + "/", null);
                    string actualName = url.Substring(url.LastIndexOf("/") + 1);
                    string DIR = fileName.Substring(0, fileName.LastIndexOf("/") + 1);

                    // Computed before this file's size is added, so it reflects only files already
                    // downloaded: 50 of 200 manifest bytes gives 25.
                    totalProgress = Convert.ToInt32(totalSize * 100 / reader.TotalFileSize());
                    totalSize += reader.CurrentFileSize(fileName);



                    if (!Directory.Exists(DIR) && DIR != "")
                        Directory.CreateDirectory(DIR);

                    try
                    {
                        // Returns at once; completion arrives through
                        // client_DownloadFileCompleted, which continues with the next URL.
                        client.DownloadFileAsync(new Uri(url), Directory.GetCurrentDirectory() + "\\" + fileName);
                        strFileName = String.Format("Updating: '{0}'", actualName);
                    }
                    catch
                    {
                        MessageBox.Show("Fallo en la descarga de los archivos.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Environment.Exit(0);
                    }
                }
            }
            else
            {
                strState = "Listo";
                bEnabled = true;
                totalProgress = 100;
                currentProgress = 100;
                try
                {
                    // Reached whenever the queue is empty, including when nothing needed updating.
                    // Any exception from MakeSerialKey or StartGame is reported as a missing
                    // Gunz.exe.
                    MakeSerialKey();
                    clsExe.StartGame();
                    Environment.Exit(0);
                }
                catch
                {
                    MessageBox.Show("No se encontró Gunz.exe", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }
            }
        }

        void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            currentProgress = 0;
            try
            {
                if (e.Error != null)
                    throw (e.Error);

                // A cancelled transfer returns without calling DownloadFile, so the chain stops
                // and the game is not launched.
                if (e.Cancelled)
                    return;

                DownloadFile();
            }
            catch
            {
                MessageBox.Show("Fallo en la descarga de los archivos.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
            }
        }

        void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            double bytesIn = e.BytesReceived;
            double totalBytes = e.TotalBytesToReceive;
            // With 524288 of 2097152 bytes, percentage is 25. The MB values are rounded to two
            // decimals by formatting and then parsing, so 0.5 of 2 MB shows "1.5 mb left".
            double percentage = bytesIn / totalBytes * 100;

            double mbIn = double.Parse((e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"));
            double totalMB = double.Parse((e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));

            strMBLeft = String.Format("{0} mb left", totalMB - mbIn);
            currentProgress = int.Parse(Math.Truncate(percentage).ToString());
        }

        private bool downloadPatchFile()
        {
            try
            {
                // Download the Web resource and save it into the current filesystem folder.
                WebClient client = new WebClient();
                // Fetched synchronously and saved locally, because clsXML.Read and TotalFileSize
                // both parse this on-disk copy.
                string response = client.DownloadString(URL + "/patch.xml");
                File.WriteAllText("patch.xml", response);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Start()
        {
            if (!downloadPatchFile())
            {
                MessageBox.Show("No se pudo descargar el patch.xml", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
                return;
            }

            try
            {
                reader = new clsXML();
                downloadFile(reader.Read(URL));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Environment.Exit(0);
            }
        }
    }
}
