/*
 * Generates patch.xml by scanning the current directory with clsXML.Write.
 */
using pryHandlers;

namespace pryPatcher
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            clsXML xml = new clsXML();
            xml.Write();
        }
    }
}
