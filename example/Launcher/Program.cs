// The host's part only, as Android's launcher would do it: starts the app's main launcher
// activity on the stand-in device, prints the screen, then passes each typed user command to the
// device until "quit" or the app ends, then ends the process.
using System;
using System.Reflection;
using AndroidStandIn;

namespace Launcher
{
    static class Program
    {
        static void Main()
        {
            var device = new Device(Assembly.Load("WelriTec"), Console.Out);
            device.Launch();
            device.Execute("screen");
            string line;
            while (!device.Ended && (line = Console.ReadLine()) != null && line.Trim() != "quit")
                device.Execute(line);
            device.Quit();
            // As Android ends the app's process: calls of the app still under way end with it.
            Environment.Exit(0);
        }
    }
}
