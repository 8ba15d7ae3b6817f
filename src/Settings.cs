/*
 * Holds the program's user options and saves them as an XML file through XmlSerializer. Load reads
 * the file at a given path. If reading or deserializing throws for any reason, Load builds a
 * default instance and writes it back to that same path, so a usable settings file exists
 * afterwards. The file path is kept in a private field that serialization ignores, so Save only
 * works on an instance that came from Load. Each public property wraps a private field and carries
 * a Description text for component-model editors.
 */
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Fixes the root element name, so the file format does not depend on the class name.
/// </summary>
[XmlRoot("Settings")]
public class Settings
{
    [Description("Path to Base.s2data. Ex: G:\\\\Games\\\\StarCraft II Beta\\\\Mods\\\\Liberty.SC2Mod\\\\Base.SC2Data")]
    public string Path
    {
        get
        {
            return _path;
        }

        set
        {
            _path = value;
        }
    }

    [Description("Marks a directory to load files instead of reading them from the map mpq.")]
    public string CustomDataPath
    {
        get
        {
            return _CustomDataPath;
        }

        set
        {
            _CustomDataPath = value;
        }
    }

    [Description("Display model viewer.")]
    public bool ShowModels
    {
        get
        {
            return _showModels;
        }

        set
        {
            _showModels = value;
        }
    }


    [Description("SC2.exe version to load. Default: 13000")]
    public string CustomVersion
    {
        get
        {
            return _customVersion;
        }

        set
        {
            _customVersion = value;
        }
    }

    [Description("Path to SC2 folder. Ex: G:\\\\Games\\\\StarCraft II Beta\\\\")]
    public string BasePath
    {
        get
        {
            return _basePath;
        }

        set
        {
            _basePath = value;
        }
    }
    /// <summary>
    /// This field has no initializer, so a file without this element leaves it null, unlike the
    /// empty-string defaults below.
    /// </summary>
    private string _launcherPath;

    [Description("Path to launcher. Ex: G:\\\\Games\\\\StarCraft II Beta\\\\launcher.exe")]
    public string LauncherPath
    {
        get
        {
            return _launcherPath;
        }

        set
        {
            _launcherPath = value;
        }
    }

    [Description("Determines whether full GameData XML files are generated or only write changed values.")]
    public bool CreateCompleteXML
    {
        get
        {
            return _CreateCompleteXML;
        }

        set
        {
            _CreateCompleteXML = value;
        }
    }

    private bool _CleanPatchData;

    [Description("Blank out XML data in Patch.SC2Data before Launch Map (workaround for custom Button Layouts). ")]
    public bool CleanPatchData
    {
        get
        {
            return _CleanPatchData;
        }

        set
        {
            _CleanPatchData = value;
        }
    }

    /// <summary>
    /// Field initializers run before XmlSerializer fills in values, so elements missing from the
    /// file keep these defaults. For example, a file without CustomVersion loads with "13000".
    /// </summary>
    private string _path = "";

    private string _CustomDataPath = "";

    private bool _showModels = false;

    private string _customVersion = "13000";

    private string _basePath = "";

    private bool _CreateCompleteXML = false;

    /// <summary>
    /// This field is private, so the serializer neither writes nor reads it. Load sets it either
    /// after deserializing or on the default path.
    /// </summary>
    private string _settings_path;

    public Settings()
    {
    }

    public void Save()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Settings));
        // Opening a StreamWriter truncates any existing file, so the whole file is rewritten. If
        // _settings_path is null, which happens on an instance not made by Load, this line throws.
        TextWriter textWriter = new StreamWriter(_settings_path);

        serializer.Serialize(textWriter, this);
        textWriter.Close();
    }

    public static Settings Load(string path)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            using (TextReader textReader = new StreamReader(path))
            {
                Settings LoadedSettings = (Settings)serializer.Deserialize(textReader);
                textReader.Close();
                // Assigned after Deserialize, because the serializer never fills private fields.
                LoadedSettings._settings_path = path;
                return LoadedSettings;
            }
        }
        catch
        {
            // Any exception ends up here, including a missing file or malformed XML, and the file
            // is then replaced by defaults. If Save throws here, that exception leaves Load.
            Settings DefaultSettings = new Settings();
            DefaultSettings._settings_path = path;
            DefaultSettings.Save();
            return DefaultSettings;
        }
    }
}
