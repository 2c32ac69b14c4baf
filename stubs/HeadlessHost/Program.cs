// Stands in for the phone (platform, screen and touch): the console form of Phone, reading one
// command a line from standard input and printing the screen after each.
using System;

namespace HeadlessHost
{
    public static class Program
    {
        public static void Main()
        {
            using (var phone = Phone.Start())
            {
                Console.WriteLine(phone.Screen);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length == 0)
                        continue;
                    Console.WriteLine("> " + line.Trim());
                    Console.WriteLine(phone.Do(line));
                }
            }
        }
    }
}
