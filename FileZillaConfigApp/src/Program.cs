/*
 * Creates a FileZillaManager for the FileZilla Server install folder, calls LoadConfig, then
 * prints what GenerateXML returns.
 */
using System;

namespace FileZillaConfig
{
    class Program
    {
        static void Main(string[] args)
        {
            FileZillaManager fzm = new FileZillaManager(@"C:\Program Files (x86)\FileZilla Server\");

            fzm.LoadConfig();

            Console.WriteLine(fzm.GenerateXML());
            // Waits for Enter before exiting, so the printed output stays visible.
            Console.ReadLine();
        }
        
    }
}
