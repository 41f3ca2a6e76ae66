// The start: plays the game here, as the engine would. It loads the game scene (or with `steer` the
// steering scene; `--server` makes it a dedicated server), then reads typed commands:
//   run SECONDS | key AXIS VALUE | click X Y | press OBJECT METHOD [ARG] | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    static float number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Main(string[] args)
    {
        if (args.Contains("steer")) Scene.Steer();
        else Scene.Game(args.Contains("--server"));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "run" && w.Length == 2)
            {
                Engine.Run(number(w[1]));
                Scene.Print();
            }
            else if (w[0] == "key" && w.Length == 3) Input.Hold(w[1], number(w[2]));
            else if (w[0] == "click" && w.Length == 3) Input.Click(new Vector3(number(w[1]), number(w[2]), 0));
            else if (w[0] == "press" && w.Length >= 3 && Scene.named.ContainsKey(w[1])) Scene.named[w[1]].SendMessage(w[2], w.Length > 3 ? w[3] : null);
            else Console.WriteLine("unknown command: " + line);
        }
    }
}
