/*
 * Launches Gunz.exe from the application's startup folder and uses that folder as the working
 * directory, so the game's relative paths resolve there.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace pryHandlers
{
    public class clsExe
    {
        public static void StartGame()
        {
            string path = Application.StartupPath;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.WorkingDirectory = path;
            startInfo.FileName = Path.Combine(path, "Gunz.exe");
            Process.Start(startInfo);
        }
    }
}
