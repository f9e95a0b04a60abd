using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace ContentMapper.Utilities
{
    /// <summary>
    /// Reads and writes INI files through the kernel32 profile functions, so it runs only on
    /// Windows.
    /// </summary>
    public class IniFile
    {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Passing 0 marshals a null section, so the call returns all section names. The next
        /// overload does the same for the key and returns all key names of a section. Both fill the
        /// buffer with null-separated names ending in a double null.
        /// </summary>
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(int Section, string Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName);

        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string Section, int Key, string Value, [MarshalAs(UnmanagedType.LPArray)] byte[] Result, int Size, string FileName);


        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        public IniFile()
        {
        }

        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        /// <PARAM name="INIFilePath"></PARAM>
        public IniFile(string INIFilePath)
        {
            // Stored as a full path because the profile functions look up a bare file name in the
            // Windows directory.
            path = new FileInfo(INIFilePath).FullName;
        }

        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// Section name
        /// <PARAM name="Key"></PARAM>
        /// Key Name
        /// <PARAM name="Value"></PARAM>
        /// Value Name

        public void IniWriteIndexedValues(string Section, string Key, string[] Value)
        {
            // Writes Key0, Key1, and so on, then deletes leftovers by writing null. Example: with
            // 5 stored and 3 written, the section still counts 5 keys, so Key3 and Key4 go. The
            // count covers every key in the section.
            int id = 0;
            foreach (string item in Value)
            {
                IniWriteValue(Section, Key + id.ToString(), item);
                ++id;
            }
            // Remove the entries that a longer list stored before
            for (int stale = GetKeysInSection(Section).Length; id < stale; ++id)
            {
                IniWriteValue(Section, Key + id.ToString(), null);
            }
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }


        public string[] IniReadIndexedValues(string Section, string Key)
        {
            string[] keyAndValues = GetKeysInSection(Section);
            
            List<string> outArray = new List<string>();

            foreach (string item in keyAndValues)
            {
                // A substring test, so any key containing Key is returned, in file order rather
                // than numeric order.
                if (item.Contains(Key))
                {
                    outArray.Add(IniReadValue(Section, item));
                }
            }
            return outArray.ToArray();
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        /// <PARAM name="Section"></PARAM>
        /// <PARAM name="Key"></PARAM>
        /// <returns></returns>
        public string IniReadValue(string Section, string Key)
        {
            // Values longer than 299 characters are cut; a missing key reads as "".
            StringBuilder temp = new StringBuilder(300);
            GetPrivateProfileString(Section, Key, "", temp, 300, this.path);
            return temp.ToString();

        }

        public string[] GetSectionNames()
        {
            int MAX_BUFFER = 500;
            while (true)
            {
                Byte[] buffer = new Byte[MAX_BUFFER];
                // A buffer that is too small makes the call return size minus 2, so the size
                // doubles until the result fits. The final null is dropped before splitting:
                // "a\0b\0\0" returns 4 and yields {"a","b"}. An empty result yields one empty
                // string.
                int bytesReturned = GetPrivateProfileString(0, "", "", buffer, MAX_BUFFER, this.path);
                // Check the number of bytes returned for the successful read
                if (bytesReturned < MAX_BUFFER - 2)
                {
                    // Convert to a string
                    string WholeSection = Encoding.ASCII.GetString(buffer, 0, bytesReturned - (bytesReturned > 0 ? 1 : 0));
                    return WholeSection.Split('\0');
                }
                else
                    MAX_BUFFER *= 2;
            }
        }
        public string[] GetKeysInSection(string section)
        {
            int MAX_BUFFER = 500;
            while (true)
            {
                // Buffer to contain the keys. 
                // NOTE the extra character for double-null at the end
                Byte[] buffer = new Byte[MAX_BUFFER];

                // Get the buffer that holds the Keys.
                int bytesReturned = GetPrivateProfileString( section, 0, "", buffer, MAX_BUFFER, this.path);

                // Check the number of bytes returned for the successful read
                if (bytesReturned < MAX_BUFFER - 2)
                {
                    // Convert to a string
                    string WholeSection = Encoding.ASCII.GetString(buffer, 0, bytesReturned - (bytesReturned > 0 ? 1 : 0));

                    // Same result shape as GetSectionNames: an empty or missing section gives
                    // {""}.
                    return WholeSection.Split('\0');
                }
                else
                    MAX_BUFFER *= 2;
            }
        }
    }
}
