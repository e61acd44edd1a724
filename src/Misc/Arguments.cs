using System;
using System.Collections.Generic;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Parses the command line into switches: "-n", "-register" or "-?" stand alone, "-p value"
    /// takes the next token as its value. Parameters are keyed by the switch name without its dash.
    /// A token it cannot place throws an ArgumentException.
    /// </summary>
    public class Arguments
    {
        private static readonly string[] Flags = { "?", "n", "u", "e", "a", "i", "register", "unregister" };
        private static readonly string[] ValueSwitches = { "f", "d", "c", "g", "w", "p", "s" };

        private Dictionary<string, string> mParameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Arguments(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("-") || args[i].Length < 2)
                    throw new ArgumentException("Unexpected argument: " + args[i]);

                string name = args[i].Substring(1);
                if (mParameters.ContainsKey(name))
                    throw new ArgumentException("Switch given twice: " + args[i]);

                if (Array.Exists(Flags, f => f.Equals(name, StringComparison.OrdinalIgnoreCase)))
                {
                    mParameters.Add(name, null);
                }
                else if (Array.Exists(ValueSwitches, f => f.Equals(name, StringComparison.OrdinalIgnoreCase)))
                {
                    if (i + 1 >= args.Length)
                        throw new ArgumentException("Switch without value: " + args[i]);
                    mParameters.Add(name, args[++i]);
                }
                else
                {
                    throw new ArgumentException("Unknown switch: " + args[i]);
                }
            }
        }

        public bool IsEmpty
        {
            get { return mParameters.Count == 0; }
        }

        public Dictionary<string, string> Parameters
        {
            get { return mParameters; }
        }
    }
}
