/*
 * Holds editor settings read from a key=value text file, with the game install path from the
 * registry overriding the path and basepath keys. Load must run before any property is read, since
 * the properties use a dictionary that Load creates; each property returns a fixed default when
 * its key is absent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;

public static class SettingsLoader
{
    static Dictionary<string, string> Settings;

    static char[] EqualSplit = "=".ToCharArray();

    public static string Path { 
        get {
            if (!Settings.ContainsKey("path"))
				return string.Empty;
            return Settings["path"]; } }

    public static string CustomDataPath {
        get {
            if (!Settings.ContainsKey("datapath"))
				return string.Empty;
            return Settings["datapath"]; } }

    public static bool ShowModels
    {
        get
        {
            if (!Settings.ContainsKey("models"))
				return false;
            // Only the exact value "1" turns this on; "true" or " 1" reads as false.
            return Settings["models"].Equals("1"); 
        }
    }

    public static string CustomVersion {
        get {
			if (!Settings.ContainsKey("customversion"))
				return "13000";
			return Settings["customversion"];
		}
	}

    public static string BasePath
    {
        get
        {
			if (!Settings.ContainsKey("basepath"))
				return string.Empty;
			return Settings["basepath"];
		}
	}

    public static string LauncherPath {
        get {
            if (!Settings.ContainsKey("launcherpath"))
				return string.Empty;
            return Settings["launcherpath"];
        }
    }

    public static void Load(string path)
    {
        // Starts from an empty table on each call, so earlier settings are discarded.
        Settings = new Dictionary<string, string>();

        FileStream fs = null;

        try
        {
            // A missing or unreadable file is swallowed by the empty catch, keeping whatever lines
            // were read before the failure. Keys and values are not trimmed, so "path = x" stores
            // key "path " with value " x".
            fs = new FileStream(path, FileMode.Open); 
            TextReader reader = new StreamReader(fs);
            string line = reader.ReadLine();
            while (line != null)
            {
                // The key is the text before the first '=' and the value the text after it. A line
                // with no '=', a blank one too, is skipped.
                string[] split = line.Split(EqualSplit, 2);
                if (split.Length == 2)
                    Settings[split[0]] = split[1];
                line = reader.ReadLine();
            }
        }
        catch (Exception)
        {
        }
        try
        {
            string regPath = Utility.RegistryValue(@"Blizzard Entertainment\\StarCraft II", "InstallPath");
            // Unless the registry call throws first, both keys exist after this block; a non-empty
            // registry result replaces any file value, and path gets the base data folder under
            // the install directory appended.
            if (!Settings.ContainsKey("path"))
                Settings.Add("path", "");
            if (regPath != string.Empty) { 
                Settings["path"] = regPath + "Mods\\Liberty.SC2Mod\\Base.SC2Data";
            }
            if (!Settings.ContainsKey("basepath"))
                Settings.Add("basepath", "");
            if (regPath != string.Empty)
            {
                Settings["basepath"] = regPath;
            }
        }
        catch (Exception)
        {
        }
        // The stream is closed only here, after the registry step, so it stays open until Load
        // ends even when reading failed.
        if (fs != null)
            fs.Close();
    }
}
