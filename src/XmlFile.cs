/*
 * Reads XML bytes from a file, a Unity TextAsset or a raw array and parses them into xmlDoc. Every
 * constructor passes its bytes to LoadFromMem, which decodes them as UTF-8.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

public class XmlFile
{
    public string directory;

    public string filename;

    public XmlDocument xmlDoc;

    public XmlFile(string _name)
    {
        this.LoadFromMem(XmlFile.LoadData(_name));
    }

    public XmlFile(TextAsset _ta)
    {
        this.LoadFromMem(_ta.bytes);
    }

    public XmlFile(byte[] _data)
    {
        this.LoadFromMem(_data);
    }

    public XmlFile(string _directory, string _file)
    {
        this.directory = _directory;
        // Appends .xml unless the name already ends with it in any letter case, so "items" becomes
        // "items.xml" while "Items.XML" is kept.
        this.filename = ((!_file.ToLower().EndsWith(".xml")) ? (_file + ".xml") : _file);
        this.LoadFromMem(XmlFile.LoadData(_directory, this.filename));
    }

    public static byte[] LoadData(string _name)
    {
        return XmlFile.LoadData(Helpers.PlatformDataFolder("Data/Config"), _name + ".xml");
    }

    private void LoadFromMem(byte[] _data)
    {
        try
        {
            this.xmlDoc = new XmlDocument();
            // Stops the parser from fetching external DTDs or entities.
            this.xmlDoc.XmlResolver = null;
            this.xmlDoc.LoadXml(Encoding.UTF8.GetString(_data));
        }
        catch (Exception ex)
        {
            // Parse errors, including null data, are only logged, and xmlDoc stays an empty
            // document.
            Log.Error("Loading and parsing xml (" + ex.Message + ")");
        }
    }

    private static byte[] LoadData(string _directory, string _file)
    {
        if (_file == null)
        {
            object[] files = Helpers.FindFiles(_directory, "*.xml");
            if (files.Length == 0)
            {
                return null;
            }
            if (EFileFormatInfo.ContentsPath)
            {
                _file = ((UnityEngine.Object)files[0]).name;
            }
            else
            {
                _file = ((FileInfo)files[0]).Name;
            }
        }
        // A missing file throws here, outside LoadFromMem's catch, so the exception leaves the
        // constructor.
        return File.ReadAllBytes(_directory + "/" + _file);
    }
}
