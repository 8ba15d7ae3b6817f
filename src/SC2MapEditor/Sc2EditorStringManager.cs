using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace SC2MapEditor
{
    /// <summary>
    /// Table of the open map's localized strings, one key=value line each. Init starts it empty for
    /// each map, and only entries marked InMap are written out.
    /// </summary>
    static class Sc2EditorStringManager
    {
        public static Boolean IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        private static Dictionary<string, StringEntry> Data = new Dictionary<string, StringEntry>();
        private static string _text;
        private static Boolean _isChanged;


        public static string GetUnitName(string Unit)
        {
            return GetString("Unit/Name/" + Unit);
        }
        public static void SetUnitName(string Unit, string Name)
        {
            SetString("Unit/Name/" + Unit, Name);
        }

        public static string GetButtonHotkey(string Unit)
        {
            return GetString("Button/Hotkey/" + Unit);
        }
        public static void SetButtonHotkey(string Unit, string Name)
        {
            SetString("Button/Hotkey/" + Unit, Name);
        }

        public static string GetButtonName(string Unit)
        {
            return GetString("Button/Name/" + Unit);
        }
        public static void SetButtonName(string Unit, string Name)
        {
            SetString("Button/Name/" + Unit, Name);
        }

        public static string GetButtonTooltip(string Unit)
        {
            return GetString("Button/Tooltip/" + Unit);
        }
        public static void SetButtonTooltip(string Unit, string Name)
        {
            SetString("Button/Tooltip/" + Unit, Name);
        }

        public static string GetString(string Key)
        {
            if (Data.ContainsKey(Key))
            {
                return Data[Key].Value;
            }
            return String.Empty;
        }

        /// <summary>
        /// Assigning Text reparses it: the keys in it, and only those, are marked InMap, and the
        /// table is flagged as changed.
        /// </summary>
        public static string Text
        { set { 
            _text = value;
            RefreshData();
            IsChanged = true;
        }
            get { return _text; }}

        /// <summary>
        /// Base-file strings are loaded first and not marked InMap, so map lines then override
        /// their values and mark them InMap.
        /// </summary>
        public static void Init(Byte[] FileData, Byte[] BaseFileData)
        {
            Data.Clear();
            MemoryStream BaseStream = new MemoryStream(BaseFileData);
            TextReader Reader = new StreamReader(BaseStream);
            ParseText(Reader, false);
            
            MemoryStream AssetStream = new MemoryStream(FileData);
            Reader = new StreamReader(AssetStream);
            Text = Reader.ReadToEnd();
            AssetStream.Position = 0;
            ParseText(Reader, true);
        }

        public static void RefreshData()
        {
            foreach (StringEntry Entry in Data.Values)
                Entry.InMap = false;
            TextReader Reader = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(Text)));
            ParseText(Reader, true);
        }

        public static void ParseText(TextReader Reader, Boolean InMap)
        {
            for (; ; )
            {
                string Line = Reader.ReadLine();
                if (Line == null) break;
                // Blank lines and lines without '=' are skipped. For a repeated key the last line
                // wins. The value is all after the first '=', further ones included.
                if (Line == "" || !Line.Contains("=")) continue;
                string[] Values = Line.Split(Utility.EqualsSplit, 2);
                if (!Data.ContainsKey(Values[0]))
                    Data[Values[0]] = new StringEntry(Values[0], Values[1]);
                Data[Values[0]].Value = Values[1];
                Data[Values[0]].InMap = InMap;
            }
            Reader.Close();
        }

        /// <summary>
        /// Adds or updates a key and marks it InMap, then rebuilds Text from the table and pushes
        /// that text to the editor form.
        /// </summary>
        public static void SetString(string Key, string Value)
        {
            if (!Data.ContainsKey(Key))
                Data[Key] = new StringEntry(Key, Value);
            Data[Key].Value = Value;
            Data[Key].InMap = true;
            Text = OutString();
            EditorForm.GetForm().SetStringText(Text);
        }

        /// <summary>
        /// Line order follows dictionary enumeration.
        /// </summary>
        public static string OutString()
        {
            string ret = "";
            foreach (KeyValuePair<string, StringEntry> kvp in Data)
            {
                if (kvp.Value.InMap)
                    ret += String.Format("{0}={1}{2}", kvp.Key, kvp.Value.Value, System.Environment.NewLine);
            }
            return ret;
        }

        /// <summary>
        /// Reparses Text before encoding it as UTF-8.
        /// </summary>
        public static byte[] GetData()
        {
            RefreshData();
            return Encoding.UTF8.GetBytes(Text);
        }
    }
}

/// <summary>
/// InMap starts false, so an entry is left out of OutString until a map line or SetString sets it,
/// and again once its line is gone from the assigned Text.
/// </summary>
public class StringEntry
{
    public string Key;
    public string Value;
    public Boolean InMap = false;
    public StringEntry(string k, string v)
    {
        Key = k;
        Value = v;
    }
}
