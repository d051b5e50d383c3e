// Stand-in for the unit's command-line tool ds1401config.exe, for running the program without
// real units. It sends no network traffic: the units are lines in a text file (units.txt beside
// the exe, or the file that UNITS_FILE names), each holding the unit's fields as the tool prints
// them and its clock's offset from the PC clock in seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

class Program
{
    static int Main(string[] args)
    {
        string file = Environment.GetEnvironmentVariable("UNITS_FILE")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "units.txt");
        List<string[]> units = File.ReadAllLines(file)
            .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            .Where(u => u.Length > 0).ToList();

        if (args.Length == 0)
        {
            foreach (string[] u in units)
            {
                Console.WriteLine(Fields(u));
            }
            return 0;
        }

        // The unit is named by its IP address, or by "-s <serial> -m <mac>".
        string[] unit;
        int next;
        if (args[0] == "-s")
        {
            if (args.Length < 4 || args[2] != "-m")
            {
                return Usage();
            }
            unit = units.FirstOrDefault(u => u.Length == 7 && u[4] == args[1]
                && string.Equals(u[5], args[3], StringComparison.OrdinalIgnoreCase));
            next = 4;
        }
        else
        {
            unit = units.FirstOrDefault(u => u[0] == args[0]);
            next = 1;
        }
        if (unit == null)
        {
            Console.Error.WriteLine("Error: no unit answers to " + string.Join(" ", args.Take(next)));
            return 1;
        }
        if (next == args.Length)
        {
            Console.WriteLine(Fields(unit));
            return 0;
        }

        int clock = unit.Length - 1;
        for (int i = next; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "-d":
                    if (value != "on" && value != "off")
                    {
                        return Usage();
                    }
                    unit[3] = value;
                    i++;
                    break;
                case "-i":
                    if (value == null || i + 3 >= args.Length || args[i + 2] != "-n")
                    {
                        return Usage();
                    }
                    unit[0] = value;
                    unit[1] = args[i + 3];
                    i += 3;
                    break;
                case "-g":
                    if (value == null)
                    {
                        return Usage();
                    }
                    unit[2] = value;
                    i++;
                    break;
                case "-y":
                    unit[2] = "---";
                    break;
                case "-r":
                    DateTime time = DateTime.Now.AddSeconds(double.Parse(unit[clock], CultureInfo.InvariantCulture));
                    Console.WriteLine(time.ToString("HH:mm:ss d/M/yyyy", CultureInfo.InvariantCulture));
                    break;
                case "-t":
                    unit[clock] = "0";
                    break;
                default:
                    return Usage();
            }
        }
        // A clock read leaves the file alone, so it cannot undo a change written meanwhile.
        if (args.Skip(next).Any(a => a != "-r"))
        {
            File.WriteAllLines(file, units.Select(u => string.Join(" ", u)));
        }
        return 0;
    }

    /// <summary>
    /// The unit's line as the tool prints it: every field but the clock offset.
    /// </summary>
    static string Fields(string[] unit)
    {
        return string.Join(" ", unit.Take(unit.Length - 1));
    }

    static int Usage()
    {
        Console.Error.WriteLine("Usage: ds1401config [<ip> | -s <serial> -m <mac>] [-d on|off] [-i <ip> -n <netmask>] [-g <gateway>] [-y] [-r] [-t]");
        return 2;
    }
}
