/*
 * Runs the library end to end from six command-line arguments. It loads a mapping file, prints the
 * scenarios that match the given standards, platform and sequencer along with their descriptions,
 * gathers their paths, copies those paths from the source folder to the destination folder, and
 * rewrites the copied solution so it lists only the copied folders. Finally it writes the
 * selection to an INI file in the destination and reads it back to print it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ContentMapper;
using ContentMapper.Utilities;

namespace ContentMapperExample
{
    // Does a wizard's part: picks the scenarios of a selection, copies their content,
    // trims the copied solution to the copied projects and keeps the selection in an INI file.
    class Program
    {
        static int Main(string[] args)
        {
            // Exactly six arguments are required. Any other count prints the usage line and exits
            // with 1 before any file is touched.
            if (args.Length != 6)
            {
                Console.WriteLine("usage: Example <mapping file> <source folder> <destination folder> <standard[,standard...]> <platform> <sequencer>");
                return 1;
            }
            // The destination is made absolute so that the paths from GetDestinationPaths, which
            // the tests show are combined with it, match the folders that UpdateSolutionFile
            // compares against.
            string destination = Path.GetFullPath(args[2]);
            // A comma list such as "wlan,lte" becomes one array entry per standard.
            string[] standards = args[3].Split(',');
            string platform = args[4], sequencer = args[5];

            // The last argument is true here. The tests pass false and see a second copy of the
            // same file throw IOException.
            ContentWrapper wrapper = new ContentWrapper(args[0], args[1], destination, true);
            Console.WriteLine("Mapping file version: {0}", wrapper.GetInfo("Version"));

            string[] scenarios = wrapper.GetScenarioList(standards, platform, sequencer);
            // Same standards, platform and sequencer as the line above, but the field asked for is
            // Description, so the loop pairs the two arrays by index.
            string[] descriptions = wrapper.GetScenarioList(standards, platform, sequencer, ContentWrapper.ScenarioFilter.all, "Description");
            for (int i = 0; i < scenarios.Length; i++)
            {
                Console.WriteLine("Scenario: {0} ({1})", scenarios[i], descriptions[i]);
            }

            string[] paths = wrapper.GetPaths(scenarios, platform, sequencer);
            wrapper.CopyPathArray(paths);
            List<string> copied = wrapper.GetDestinationPaths(paths);
            foreach (string path in copied)
            {
                Console.WriteLine("Copied: {0}", path);
            }

            // Per the tests, solution entries whose folder is not in this list are removed
            // together with their configuration lines.
            wrapper.UpdateSolutionFile(copied);
            Console.WriteLine("Solution now:");
            Console.WriteLine(File.ReadAllText(Path.Combine(destination, "Source", "Reference Design Libraries.sln")));

            IniFile ini = new IniFile(Path.Combine(destination, "ContentMapper.ini"));
            ini.IniWriteValue("Selection", "Platform", platform);
            ini.IniWriteValue("Selection", "Sequencer", sequencer);
            // Scenario names are stored as indexed keys, so a shorter later selection replaces a
            // longer one rather than leaving old entries behind.
            ini.IniWriteIndexedValues("Selection", "Scenario", scenarios);
            Console.WriteLine("Saved in {0}: platform {1}, sequencer {2}, scenarios {3}", ini.path,
                              ini.IniReadValue("Selection", "Platform"),
                              ini.IniReadValue("Selection", "Sequencer"),
                              string.Join(", ", ini.IniReadIndexedValues("Selection", "Scenario")));
            return 0;
        }
    }
}
