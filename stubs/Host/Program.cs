// The start's command line: starts the app; each line read on standard input arrives as an SMS
// from the device; the program ends when standard input closes.
using System;

namespace PhoneHost
{
    static class Program
    {
        static void Main()
        {
            Phone.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Length > 0)
                    Phone.ReceiveSms(line);
            }
            Phone.Stop();
        }
    }
}
