using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml.Serialization;

namespace ContentMapper
{
    /// <summary>
    /// Loads the scenario mapping XML once and answers lookups on it. The copy and solution methods
    /// work relative to the source and destination base directories given here.
    /// </summary>
    public class ContentWrapper
    {
        /// <summary>
        /// Private, so code outside this class can catch it only as Exception.
        /// </summary>
        private class CustomException : Exception
        {
            public CustomException(string message)
                : base(message) { }
        }
        
        XmlSerializer xmlSerializer;
        string scenarioMappingFile;
        RficAutomationWizard mapXml;
        string sourceBaseDirName;
        bool overwrite;
        public string destinationBaseDirName;

        public ContentWrapper(string scenarioMappingFileIn, 
                              string srcDirName,
                              string dstDirName,
                              bool overwriteTarget)
        {
            InitContentMapper(scenarioMappingFileIn, srcDirName, dstDirName, overwriteTarget);
        }
        public ContentWrapper(string scenarioMappingFileIn)
        {
            // Both base directories stay empty, so later Path.Combine calls return the relative
            // paths unchanged, and they resolve against the working directory.
            InitContentMapper(scenarioMappingFileIn, "", "", false);
        }

        public void InitContentMapper(string scenarioMappingFileIn, 
                                       string srcDirName = "", 
                                       string dstDirName = "",
                                       bool overwriteTarget = false)
        {
            xmlSerializer = new XmlSerializer(
                typeof(RficAutomationWizard));

            // Checked first so that a missing file raises CustomException rather than the
            // FileNotFoundException from opening it.
            if (File.Exists(scenarioMappingFileIn))
                scenarioMappingFile = scenarioMappingFileIn;
            else
            {
                throw new CustomException("Could not find scenario mapping file");
            }

            FileStream reader = File.Open(scenarioMappingFile, FileMode.Open, FileAccess.Read);
            mapXml = xmlSerializer.Deserialize(reader) as RficAutomationWizard;
            destinationBaseDirName = dstDirName;
            sourceBaseDirName = srcDirName;
            overwrite = overwriteTarget;
            reader.Close();
        }

        /// <summary>
        /// Enum.IsDefined compares names case-sensitively, and every member name in the schema
        /// enums is lower case, so callers lower-case the keyword first. The standard member is
        /// spelled "_5gnr", so "5gnr" is rejected. T must be an enum type, or IsDefined throws
        /// ArgumentException.
        /// </summary>
        void CheckInputKeywordIsValid<T>(string keyword)
        {
            if (Enum.IsDefined(typeof(T), keyword) == false)
            {
                string exceptionMessage = string.Format("The used keyword <{0}> for <{1}> is not defined in the xml schema!",
                                                        keyword,
                                                        typeof(T).Name);
                throw new CustomException(exceptionMessage);
            }
        }

        public enum ScenarioFilter
        {
            all,
            scenarios,
            libraries
        }

        /// <summary>
        /// Returns the names, or cleaned help texts, of scenarios whose Standard, Platform and
        /// Sequencer names match. "all" for a standard or the sequencer becomes ".*". Example:
        /// {"LTE"}, "DotNet", "all" builds "ltedotnet.*", which matches "ltedotnetts2019" and
        /// "ltedotnetnone". Any itemSelector other than "Name" or "Description" yields an empty
        /// array.
        /// </summary>
        public string[] GetScenarioList(string[] standardSelection, string platform, string sequencer, ScenarioFilter scenFilter = ScenarioFilter.all, string itemSelector = "Name")
        {
            List<string> libraryList = new List<string>();
            List<string> testScenarioList = new List<string>();

            platform = platform.ToLower();
            sequencer = sequencer.ToLower();
            // The sequencer is only checked inside the loop, so an empty standardSelection returns
            // an empty array without validating it.
            CheckInputKeywordIsValid<RficAutomationWizardTestScenarioPlatform>(platform);

            foreach (string standard in standardSelection)
            {
                string standardKeyword;
                if (standard.ToLower() == "all")
                {
                    standardKeyword = ".*";
                }
                else
                {
                    standardKeyword = standard.ToLower();
                    CheckInputKeywordIsValid<RficAutomationWizardTestScenarioStandard>(standardKeyword);
                }

                string sequencerKeyword;
                if (sequencer == "all")
                {
                    sequencerKeyword = ".*";
                }
                else
                {
                    sequencerKeyword = sequencer;
                    CheckInputKeywordIsValid<RficAutomationWizardTestScenarioSequencer>(sequencer);
                }
                // Keywords are joined without escaping. This relies on the validated enum names
                // holding only letters, digits and underscores. The pattern is not anchored.
                string scenarioPattern = standardKeyword + platform + sequencerKeyword;
                Regex searchPattern = new Regex(scenarioPattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);

                foreach (RficAutomationWizardTestScenario scenario in mapXml.TestScenarioSet)
                {
                    // Libraries need IsLib present and true; scenarios take entries whose IsLib is
                    // absent or false. The grouping below goes by Sequencer none, not by IsLib.
                    if ((scenFilter == ScenarioFilter.all) ||
                        (scenFilter == ScenarioFilter.libraries && scenario.IsLibSpecified && scenario.IsLib == true) ||
                        (scenFilter == ScenarioFilter.scenarios && (scenario.IsLibSpecified==false || (scenario.IsLibSpecified == true && scenario.IsLib==false))))
                    {
                        // ToString gives the enum member name, such as "_5gnr", so it lines up
                        // with the validated keyword.
                        Match match = searchPattern.Match(scenario.Standard.ToString() + scenario.Platform + scenario.Sequencer);
                    
                        // Skips a scenario already taken for an earlier entry of
                        // standardSelection.
                        if (match.Success && !libraryList.Contains(scenario.name) && !testScenarioList.Contains(scenario.name))
                        {
                            if (itemSelector == "Name")
                            {
                                if (scenario.Sequencer == RficAutomationWizardTestScenarioSequencer.none)
                                {
                                    libraryList.Add(scenario.name);
                                }
                                else
                                {
                                    testScenarioList.Add(scenario.name);
                                }
                            }
                            else if (itemSelector == "Description")
                            {
                                if (scenario.Sequencer == RficAutomationWizardTestScenarioSequencer.none)
                                {
                                    // Strips a leading newline with its indenting tabs and spaces,
                                    // and any run of tabs followed by spaces. "\n\t\t  Text"
                                    // becomes "Text".
                                    libraryList.Add(Regex.Replace(scenario.help, @"^\n\t+ +|\t+ +", ""));
                                }
                                else
                                {
                                    testScenarioList.Add(Regex.Replace(scenario.help, @"^\n\t+ +|\t+ +", ""));
                                }
                            }
                        }
                    }
                }
            }

            // Libraries (Sequencer none) come before test scenarios. Each group follows
            // standardSelection order, then XML order.
            libraryList.AddRange(testScenarioList);
            return libraryList.ToArray();
        }


        /// <summary>
        /// Collects the Paths of the named scenarios, or their TsSearchDirs when pathType is
        /// "TsSearchDirs". The result has no duplicates and keeps first-seen order. An empty
        /// scenarioList returns an empty array before the sequencer is validated.
        /// </summary>
        public string[] GetPaths(string[] scenarioList, string platform, string sequencer, string pathType="Path")
        {
            List<string> outPathList = new List<string>();

            platform = platform.ToLower();
            sequencer = sequencer.ToLower();
            CheckInputKeywordIsValid<RficAutomationWizardTestScenarioPlatform>(platform);

            foreach (string name in scenarioList)
            {
                string sequencerKeyword;
                
                if (sequencer == "all")
                {
                    sequencerKeyword = ".*";
                }
                else
                {
                    sequencerKeyword = sequencer;
                    CheckInputKeywordIsValid<RficAutomationWizardTestScenarioSequencer>(sequencer);
                }
                // The name is escaped because it is free text from the XML. "^" anchors at the
                // start, so "Foo" with "dotnet" and "ts2019" matches "Foodotnetts2019".
                string scenarioPath = "^" + Regex.Escape(name) + platform + sequencerKeyword;
                Regex   searchPattern = new Regex(scenarioPath, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                
                foreach (RficAutomationWizardTestScenario scenario in mapXml.TestScenarioSet)
                {
                    Console.WriteLine(scenario.name + scenario.Platform + scenario.Sequencer);
                    Match match = searchPattern.Match(scenario.name + scenario.Platform + scenario.Sequencer);
                    
                    if (match.Success)
                    {
                        string[] pathList;

                        if (pathType == "TsSearchDirs")
                        {
                            pathList = scenario.TsSearchDirs;
                        }
                        else
                        {
                            pathList = scenario.Paths;
                        }

                        // A scenario without the chosen XML element has null here.
                        if (pathList != null)
                        {
                            foreach (string path in pathList)
                            {
                                if (!outPathList.Contains(path))
                                {
                                    outPathList.Add(path);
                                }
                            }
                        }
                    }
                }
            }

            return outPathList.ToArray();
        }
        
        /// <summary>
        /// Exact, case-sensitive match on the Info name. The first hit wins, and an unknown name
        /// gives "".
        /// </summary>
        public string GetInfo(string info)
        {
            foreach (RficAutomationWizardInfo obj in mapXml.InfoSet)
            {
                if (obj.name == info)
                {
                    return obj.InfoString;
                }
            }

            return "";
        }

        public void CopyPathArray(string[] pathArray, string rmPathComponent="")
        {
            string source, destination;
            // A verbatim string, so the backslash is literal and the marker is 15 characters.
            // "Source\Lib\[autopopulate]" becomes "Source\Lib". The marker must be the suffix,
            // because the last 15 characters are cut wherever it occurs.
            string autoPopulate = @"\[autopopulate]";

            foreach (string path in pathArray)
            {
                string srcPath = path;
                if (path.Contains(autoPopulate))
                {
                    int substrIdx = path.Length - autoPopulate.Length;
                    srcPath = path.Remove(substrIdx);
                }
                // If srcPath is rooted, Path.Combine returns it and ignores the base directory.
                source = Path.Combine(sourceBaseDirName, srcPath);
                if (String.IsNullOrEmpty(rmPathComponent))
                {
                    destination = Path.Combine(destinationBaseDirName, srcPath);
                }
                else
                {
                    // Every occurrence of rmPathComponent is removed from the destination only;
                    // the source keeps the full path. Example: "Source\Lib" with "Source\" goes to
                    // the destination base plus "Lib".
                    destination = Path.Combine(destinationBaseDirName, srcPath.Replace(rmPathComponent, string.Empty));
                }
                Console.WriteLine("FOREACH srcPath: {0}", srcPath);
                DirectoryCopy(source, destination, overwrite);
            }
        }

        /// <summary>
        /// Must build destinations exactly as CopyPathArray does, so callers find what it copied.
        /// Keep the two in step.
        /// </summary>
        public List<string> GetDestinationPaths(string[] pathArray, string rmPathComponent = "")
        {
            string source, destination;
            string autoPopulate = @"\[autopopulate]";
            List<string> destPathArray = new List<string>();
            
            foreach (string path in pathArray)
            {
                string srcPath = path;
                if (path.Contains(autoPopulate))
                {
                    int substrIdx = path.Length - autoPopulate.Length;
                    srcPath = path.Remove(substrIdx);
                }
                source = Path.Combine(sourceBaseDirName, srcPath);
                if (String.IsNullOrEmpty(rmPathComponent))
                {
                    destination = Path.Combine(destinationBaseDirName, srcPath);
                }
                else
                {
                    destination = Path.Combine(destinationBaseDirName, srcPath.Replace(rmPathComponent, string.Empty));
                }
                destPathArray.Add(destination);
            }
            return destPathArray;
        }

        /// <summary>
        /// Copies a single file to the file path destDirItem, or a directory tree into destDirItem.
        /// With overwrite false, an existing target file makes CopyTo throw IOException. A missing
        /// source is only logged, not thrown.
        /// </summary>
        static void DirectoryCopy(string sourceDirItem, string destDirItem, bool overwrite)
        {
            // Check if the source item is a file.
            if (File.Exists(sourceDirItem))
            {
               DirectoryInfo directorySource = new DirectoryInfo(Path.GetDirectoryName(sourceDirItem));

                if (!directorySource.Exists)
                {
                    throw new DirectoryNotFoundException(
                        "Source directory does not exist or could not be found: "
                        + sourceDirItem);
                }

                // For a file, destDirItem is the target file path, so its parent directory is
                // created.
                string destPathOnly = Path.GetDirectoryName(destDirItem);

                // If the destination directory doesn't exist, create it.
                if (!Directory.Exists(destPathOnly))
                {
                    Directory.CreateDirectory(destPathOnly);
                }
                FileInfo sourceFile = new FileInfo(sourceDirItem);
                sourceFile.CopyTo(destDirItem, overwrite);
                return;
            }

            // Now working with directories
            DirectoryInfo directory = new DirectoryInfo(sourceDirItem);

            if (!directory.Exists)
            {
                Console.WriteLine("Source directory or File does not exist or could not be found: "
                        + sourceDirItem);
                return;
            }
                // Listed before the destination is created, so a destination inside the source is
                // not copied into itself at this level.
                DirectoryInfo[] dirs = directory.GetDirectories();

                // If the destination directory doesn't exist, create it.
                if (!Directory.Exists(destDirItem))
                {
                    Directory.CreateDirectory(destDirItem);
                }

                // Copy files in current directory to destination directory
                FileInfo[] files = directory.GetFiles();
                foreach (FileInfo file in files)
                {
                    string temppath = Path.Combine(destDirItem, file.Name);
                    file.CopyTo(temppath, overwrite);
                }

                // Call the directory copy for each subdirectory.
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirItem, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, overwrite);
                }
            
        }


        /// <summary>
        /// Keeps only projects whose .csproj lies directly in one of ProjectDirs, since GetFiles is
        /// not recursive. Other project blocks, and Global lines naming their GUIDs, are dropped.
        /// pathItem is joined by plain concatenation: "C:\Out" and "\A" give
        /// "C:\Out\A\Source\Reference Design Libraries.sln". Nothing happens when that file is
        /// missing.
        /// </summary>
        public void UpdateSolutionFile(List<string> ProjectDirs, string pathItem="")
        {
            string buffer = "";
            string solutionPath = Path.Combine(destinationBaseDirName + pathItem, "Source", "Reference Design Libraries.sln");
            string solutionPathNew = solutionPath + ".new";

            if (File.Exists(solutionPath))
            {
                // Unfortunately we cannot simply parse the .sln file, since it has a mixture of references to
                // specific files and wildcards; so we set up a lookup table first, and use this as reference for the lines
                // to be written
                List<string> projectFileList = new List<string>();
                
                foreach(string path in ProjectDirs)
                {
                    if (Directory.Exists(path))
                    {
                        projectFileList.AddRange(new List<string>(Directory.GetFiles(path, @"*.csproj")));
                    }
                }
                
                // Parse .sln file
                try
                {
                    bool fMetaData = false;
                    
                    using (StreamReader sr = new StreamReader(solutionPath))
                    {
                        String line;
                        List<string> projectEndReference = new List<string>();
                        bool fSkipToEndProject = false;

                        // Read and parse the file line by line.
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Any line containing "Global" switches to the metadata section for
                            // the rest of the file. Project lines come before it, so every dropped
                            // GUID is known by then.
                            if (Regex.IsMatch(line, "Global"))
                            {
                                fMetaData = true;
                            }
                            if (!fMetaData)
                            {
                                // Handle project entries, which are multi-line entries
                                if (fSkipToEndProject)
                                {
                                    // Lines of a dropped project, including its closing
                                    // "EndProject", are not written.
                                    fSkipToEndProject = !Regex.IsMatch(line, "^EndProject$");
                                }
                                else if (Regex.IsMatch(line, ".csproj"))
                                {
                                    // For Project("{type}") = "Name", "dir\X.csproj", "{GUID}",
                                    // field 1 holds the project path and field 2 the project GUID.
                                    // Quotes are stripped before use.
                                    string[] pline          = line.Split(','); 
                                    string projectCsPartial = Path.GetFileName(Regex.Replace(pline[1], "\"", ""));
                                    
                                    bool fItemMatchesPathList = false;

                                    foreach (string item in projectFileList)
                                    {
                                        string fileName = Path.GetFileName(item); 
                                        if (Regex.IsMatch(projectCsPartial, fileName))
                                        {
                                            buffer = buffer + line + "\n";
                                            fItemMatchesPathList = true;
                                            break;
                                        }
                                    }
                                    if (!fItemMatchesPathList)
                                    {
                                        projectEndReference.Add(Regex.Replace(pline[2], "\"| ", ""));
                                        fSkipToEndProject = true;
                                    }
                                }
                                else
                                {
                                    buffer = buffer + line + "\n";
                                }
                            }
                            else
                            {
                                bool itemMatched = false;
                                foreach (string item in projectEndReference)
                                {
                                    // The stored GUID serves as the pattern, so lines naming a
                                    // dropped project are left out.
                                    if (Regex.IsMatch(line, item))
                                    {
                                        itemMatched = true;
                                        break;
                                    }
                                }
                                if (!itemMatched)
                                {
                                    buffer = buffer + line + "\n";
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Let the user know what went wrong.
                    Console.WriteLine("The file could not be read:");
                    Console.WriteLine(e.Message);
                    // A read error leaves the solution file untouched.
                    return;
                }
                // Written to a ".new" file first, so the original is replaced only after the new
                // content is complete. Lines end with "\n", and WriteLine adds one more
                // terminator.
                using (StreamWriter sw = new StreamWriter(solutionPathNew))
                {
                    sw.WriteLine (buffer);
                }
                File.Delete(solutionPath);
                File.Move(solutionPathNew, solutionPath);
            }
        }
        
        static void TestThrow()
        {
            throw new CustomException("Custom exception in TestThrow()");
        }
    }
}
