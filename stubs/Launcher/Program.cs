// Does the Android OS's part: creates the app's activity, calls its OnCreate as Android would, then
// runs the main loop, which takes the user's touches from standard input until it ends.
using System;
using FuelCalculator.Droid;

namespace Launcher
{
    static class Program
    {
        static void Main()
        {
            var activity = new MainActivity();
            activity.PerformCreate(null);
            activity.Screen.Run(Console.In, Console.Out);
        }
    }
}
