using pryHandlers;

namespace pryPatcher
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            clsXML reader = new clsXML();
            reader.Write();
        }
    }
}
