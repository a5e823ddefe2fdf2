// The start: loads a scene (Home unless one is named) and runs the commands typed on standard input.
using System;
using System.Globalization;

public static class Program
{
    public static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var host = new GameHost(Console.Out);
        host.Start(args.Length > 0 ? args[0] : "Home");
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Run(line);
        return 0;
    }
}
