/*
 * Checks IniFile round trips: a rewritten key keeps only its last value, a missing key reads as
 * empty, indexed lists are replaced as a whole, and section and key enumeration works for long
 * lists. Each test gets its own temporary INI file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using ContentMapper.Utilities;

namespace ContentMapper.Tests
{
    public class IniFileTests : IDisposable
    {
        readonly string root = Directory.CreateTempSubdirectory().FullName;
        readonly IniFile ini;

        public IniFileTests() => ini = new IniFile(Path.Combine(root, "settings.ini"));

        public void Dispose() => Directory.Delete(root, true);

        [Fact]
        public void WritesAndReadsOneValue()
        {
            ini.IniWriteValue("Selection", "Platform", "labview");
            // The second write replaces the first.
            ini.IniWriteValue("Selection", "Platform", "dotnet");
            Assert.Equal("dotnet", ini.IniReadValue("Selection", "Platform"));
            // An absent key reads as an empty string.
            Assert.Equal("", ini.IniReadValue("Selection", "Sequencer"));
        }

        [Fact]
        public void WritesAndReadsIndexedValues()
        {
            ini.IniWriteValue("Selection", "Platform", "dotnet");
            ini.IniWriteIndexedValues("Selection", "Scenario", new[] { "Common", "WlanTx", "LteTx" });
            // The two-item list written over the three-item list leaves no third entry.
            ini.IniWriteIndexedValues("Selection", "Scenario", new[] { "WlanTx", "LteTx" });
            Assert.Equal(new[] { "WlanTx", "LteTx" }, ini.IniReadIndexedValues("Selection", "Scenario"));
        }

        [Fact]
        public void ListsSectionsAndKeysPastTheFirstBuffer()
        {
            // Forty names of about twenty characters each make the section and key lists roughly
            // 800 characters long, which the test name ties to reading past a first buffer.
            string[] names = Enumerable.Range(0, 40).Select(i => "ReferenceDesignItem" + i).ToArray();
            foreach (string name in names)
            {
                ini.IniWriteValue(name, "Path", "Source");
                ini.IniWriteValue("Keys", name, "1");
            }
            // Section order is not asserted, so both sides are sorted. Keys must come back in the
            // order they were written.
            Assert.Equal(names.Append("Keys").Order(), ini.GetSectionNames().Order());
            Assert.Equal(names, ini.GetKeysInSection("Keys"));
        }
    }
}
