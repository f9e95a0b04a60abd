/*
 * Exercises ContentWrapper against a small mapping file and a temporary source tree. The tests
 * check loading, scenario listing and filtering, path and info lookup, copying, destination-path
 * mapping and solution trimming. Each test builds its own temporary folder in the constructor and
 * deletes it in Dispose, so the tests never share files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ContentMapper;

namespace ContentMapper.Tests
{
    public class ContentWrapperTests : IDisposable
    {
        /// <summary>
        /// Three scenarios: Common has IsLib="true", LteTx has IsLib="false", and WlanTx has no
        /// IsLib attribute. WlanTx's help text starts with a newline and tabs, and LteTx has no
        /// help at all.
        /// </summary>
        const string Mapping = @"<?xml version=""1.0"" encoding=""utf-8""?>
<RficAutomationWizard>
  <InfoSet><Info name=""Version""><InfoString>2.1</InfoString></Info></InfoSet>
  <TestScenarioSet>
    <TestScenario name=""WlanTx"">
      <Standard>wlan</Standard><Platform>dotnet</Platform><Sequencer>ts2019</Sequencer>
      <TsSearchDirs><TsSearchDir>Sequences/Wlan</TsSearchDir></TsSearchDirs>
      <Paths><Path>Source/WlanTx</Path><Path>Source/Common</Path></Paths>
      <help>
		  Transmits WLAN</help>
    </TestScenario>
    <TestScenario name=""Common"" IsLib=""true"">
      <Standard>common</Standard><Platform>dotnet</Platform><Sequencer>none</Sequencer>
      <Paths><Path>Source/Common</Path></Paths>
      <help>Shared library</help>
    </TestScenario>
    <TestScenario name=""LteTx"" IsLib=""false"">
      <Standard>lte</Standard><Platform>dotnet</Platform><Sequencer>ts2019</Sequencer>
      <Paths><Path>Source/LteTx</Path></Paths>
    </TestScenario>
  </TestScenarioSet>
</RficAutomationWizard>";

        /// <summary>
        /// A new temporary directory per test instance. Dispose removes it recursively.
        /// </summary>
        readonly string root = Directory.CreateTempSubdirectory().FullName;
        readonly string src, dst;
        readonly ContentWrapper wrapper;

        public ContentWrapperTests()
        {
            src = Path.Combine(root, "src");
            dst = Path.Combine(root, "dst");
            // The source tree has WlanTx with a project file and a nested file, plus a loose
            // readme under Source. Common and LteTx have no folders, so their paths are missing
            // sources.
            Directory.CreateDirectory(Path.Combine(src, "Source", "WlanTx", "Sub"));
            File.WriteAllText(Path.Combine(src, "Source", "WlanTx", "WlanTx.csproj"), "<Project />");
            File.WriteAllText(Path.Combine(src, "Source", "WlanTx", "Sub", "a.txt"), "a");
            File.WriteAllText(Path.Combine(src, "Source", "readme.txt"), "readme");
            File.WriteAllText(Path.Combine(root, "map.xml"), Mapping);
            // Built with false as the last argument, which
            // CopyWithoutOverwriteThrowsOnExistingFile relies on.
            wrapper = new ContentWrapper(Path.Combine(root, "map.xml"), src, dst, false);
        }

        public void Dispose() => Directory.Delete(root, true);

        [Fact]
        public void LoadsMappingFileOrThrowsWhenMissing()
        {
            // The one-argument constructor is enough for reading info from the mapping.
            Assert.Equal("2.1", new ContentWrapper(Path.Combine(root, "map.xml")).GetInfo("Version"));
            var ex = Assert.ThrowsAny<Exception>(() => new ContentWrapper(Path.Combine(root, "none.xml")));
            Assert.Equal("Could not find scenario mapping file", ex.Message);
        }

        [Fact]
        public void ListsScenariosLibrariesFirst()
        {
            // Matching ignores case, since "ALL", "DotNet" and "All" match everything. The library
            // Common comes first, then the others in file order, WlanTx before LteTx.
            Assert.Equal(new[] { "Common", "WlanTx", "LteTx" }, wrapper.GetScenarioList(new[] { "ALL" }, "DotNet", "All"));
            // "Wlan" and "TS2019" match wlan and ts2019 despite the case difference, and Common is
            // excluded because its standard is common.
            Assert.Equal(new[] { "WlanTx" }, wrapper.GetScenarioList(new[] { "Wlan" }, "dotnet", "TS2019"));
        }

        [Fact]
        public void FiltersLibrariesAndScenarios()
        {
            var all = new[] { "all" };
            Assert.Equal(new[] { "Common" }, wrapper.GetScenarioList(all, "dotnet", "all", ContentWrapper.ScenarioFilter.libraries));
            // LteTx has IsLib="false" explicitly and WlanTx has no attribute; both count as
            // scenarios.
            Assert.Equal(new[] { "WlanTx", "LteTx" }, wrapper.GetScenarioList(all, "dotnet", "all", ContentWrapper.ScenarioFilter.scenarios));
        }

        [Fact]
        public void DescriptionDropsLeadingTabsAndSpaces()
        {
            // The help text is "\n\t\t  Transmits WLAN" in the mapping, but the returned
            // description has no leading whitespace.
            Assert.Equal(new[] { "Transmits WLAN" }, wrapper.GetScenarioList(new[] { "wlan" }, "dotnet", "ts2019", ContentWrapper.ScenarioFilter.all, "Description"));
        }

        [Fact]
        public void UndefinedKeywordThrows()
        {
            var ex = Assert.ThrowsAny<Exception>(() => wrapper.GetScenarioList(new[] { "gsm" }, "dotnet", "all"));
            // A standard absent from every scenario is rejected with a message naming the keyword.
            Assert.Equal("The used keyword <gsm> for <RficAutomationWizardTestScenarioStandard> is not defined in the xml schema!", ex.Message);
        }

        [Fact]
        public void GetsEachPathOnce()
        {
            var names = new[] { "WlanTx", "Common" };
            // Source/Common appears under both WlanTx and Common but is returned once, at its
            // first position.
            Assert.Equal(new[] { "Source/WlanTx", "Source/Common" }, wrapper.GetPaths(names, "dotnet", "all"));
            // The fourth argument picks another element set. Only WlanTx has TsSearchDirs, so one
            // directory results.
            Assert.Equal(new[] { "Sequences/Wlan" }, wrapper.GetPaths(names, "dotnet", "all", "TsSearchDirs"));
        }

        [Fact]
        public void GetsInfoOrEmpty()
        {
            Assert.Equal("2.1", wrapper.GetInfo("Version"));
            // An unknown info name yields an empty string, not an exception.
            Assert.Equal("", wrapper.GetInfo("Release"));
        }

        [Fact]
        public void CopiesFilesAndTrees()
        {
            wrapper.CopyPathArray(new[] { "Source/WlanTx", "Source/readme.txt" });
            Assert.True(File.Exists(Path.Combine(dst, "Source", "WlanTx", "Sub", "a.txt")));
            Assert.Equal("readme", File.ReadAllText(Path.Combine(dst, "Source", "readme.txt")));
        }

        [Fact]
        public void CopyCutsAutopopulateAndPathComponentAndSkipsMissingSource()
        {
            // The trailing "\[autopopulate]" is cut and the "Source/" prefix is dropped on the
            // destination side, so Source/WlanTx lands in dst/WlanTx. Source/Missing does not
            // exist and is skipped without creating anything.
            wrapper.CopyPathArray(new[] { @"Source/WlanTx\[autopopulate]", "Source/Missing" }, "Source/");
            Assert.True(File.Exists(Path.Combine(dst, "WlanTx", "WlanTx.csproj")));
            Assert.False(Directory.Exists(Path.Combine(dst, "Missing")));
        }

        [Fact]
        public void CopyWithoutOverwriteThrowsOnExistingFile()
        {
            wrapper.CopyPathArray(new[] { "Source/readme.txt" });
            // The wrapper was built with false, so copying the same file a second time throws.
            Assert.Throws<IOException>(() => wrapper.CopyPathArray(new[] { "Source/readme.txt" }));
        }

        [Fact]
        public void GetsDestinationPaths()
        {
            // The same trimming as CopyPathArray applies: each path loses "\[autopopulate]" and
            // "Source/" and is combined with dst. The paths do not need to exist.
            Assert.Equal(new List<string> { Path.Combine(dst, "WlanTx"), Path.Combine(dst, "readme.txt") },
                         wrapper.GetDestinationPaths(new[] { @"Source/WlanTx\[autopopulate]", "Source/readme.txt" }, "Source/"));
        }

        [Fact]
        public void SolutionKeepsCopiedProjectsAndDropsOthersWholeEntries()
        {
            const string head = "Microsoft Visual Studio Solution File, Format Version 12.00\n";
            const string common = "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"Common\", \"Common\\Common.csproj\", \"{11111111-1111-1111-1111-111111111111}\"\nEndProject\n";
            const string wlan = "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"WlanTx\", \"WlanTx\\WlanTx.csproj\", \"{22222222-2222-2222-2222-222222222222}\"\n" +
                                "\tProjectSection(ProjectDependencies) = postProject\n" +
                                "\t\t{11111111-1111-1111-1111-111111111111} = {11111111-1111-1111-1111-111111111111}\n" +
                                "\tEndProjectSection\nEndProject\n";
            const string global = "Global\n\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\n" +
                                  "\t\t{11111111-1111-1111-1111-111111111111}.Debug|Any CPU.ActiveCfg = Debug|Any CPU\n";
            const string end = "\tEndGlobalSection\nEndGlobal\n";
            // The solution sits at Source/Reference Design Libraries.sln under the destination,
            // the path the example program prints.
            string solution = Path.Combine(dst, "Source", "Reference Design Libraries.sln");
            Directory.CreateDirectory(Path.Combine(dst, "Source", "Common"));
            File.WriteAllText(Path.Combine(dst, "Source", "Common", "Common.csproj"), "<Project />");
            File.WriteAllText(solution, head + common + wlan + global +
                                        "\t\t{22222222-2222-2222-2222-222222222222}.Debug|Any CPU.ActiveCfg = Debug|Any CPU\n" + end);

            // Only the Common folder is listed. WlanTx's whole Project block, including its nested
            // ProjectDependencies section, must go, along with its {2222…} configuration line
            // under Global.
            wrapper.UpdateSolutionFile(new List<string> { Path.Combine(dst, "Source", "Common") });

            // The kept text is followed by one extra trailing newline.
            Assert.Equal(head + common + global + end + "\n", File.ReadAllText(solution));

            // A Project line without a path or GUID field leaves the file unchanged, even with an
            // empty folder list.
            string broken = head + "Project(\"{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}\") = \"LteTx.csproj\"\n" + end;
            File.WriteAllText(solution, broken);
            wrapper.UpdateSolutionFile(new List<string>());
            Assert.Equal(broken, File.ReadAllText(solution));
        }
    }
}
