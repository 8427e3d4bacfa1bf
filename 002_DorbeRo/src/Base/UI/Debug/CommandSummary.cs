/*
 * Serializable descriptions of a debug console command and its parameters; the Command property
 * turns them into one line of typed text.
 */
using System;
using System.Linq;

namespace Base.UI.Debug
{
    [Serializable]
    public class CommandSummary
    {
        public string name;
        public string description;
        public int acccessLevel;
        public ParametrSummary[] paramsData;
        public const char COMMAND_START = '/';
        public const char PARAMETR_SEPARATOR = ' ';

        public string Command
        {
            // Produces a slash, then the name, then the parameter names joined by spaces. For
            // example, "give" with "item" and "count" gives "/give item count". With no parameters
            // the result ends in a trailing space: "/give ".
            get { return COMMAND_START + name + PARAMETR_SEPARATOR + string.Join(PARAMETR_SEPARATOR.ToString(), paramsData.Select(x => x.Parametr).ToArray()); }
        }
    }

    [Serializable]
    public class ParametrSummary
    {
        public string name;
        public string description;

        public string Parametr
        {
            get { return name; }
        }
    }
}
