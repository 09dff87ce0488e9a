// Stand-in for the phone: runs the app in a console, reading one command a line.
using System;
using System.IO;
using System.Threading;

namespace FormsHost
{
    static class Program
    {
        static void Main(string[] args)
        {
            Phone.Start(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "params.txt"));
            new Thread(() =>
            {
                for (; ; Thread.Sleep(200))
                {
                    string screen = Phone.Changed();
                    if (screen != null)
                        Console.WriteLine(screen);
                }
            }) { IsBackground = true }.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Console.WriteLine(Phone.Do(line));
        }
    }
}
