/*
 * Loads an XML document from a file path or from a string and exposes its document element as
 * Root, discarding whatever was loaded before.
 */
using System.Xml;
using UnityEngine;

public class XmlParser
{
    public XmlDocument xmldoc;
    public XmlElement root;

    public XmlParser()
    {
    }

    public XmlElement Root
    {
        get { return this.root; }
        set
        {
            this.root = value;
        }
    }

    public bool IsDocumentNull
    {
        get
        {
            if (this.xmldoc == null)
            {
                return true;
            }

            return false;
        }
    }

    public void Reset()
    {
        this.xmldoc = null;
        this.root = null;
    }

    public bool CreateXml(string path)
    {
        Reset();
        this.xmldoc = new XmlDocument();
        // A null resolver keeps external DTDs and entities from being fetched during loading.
        xmldoc.XmlResolver = null;
        // Malformed XML or a missing file throws here instead of returning false.
        xmldoc.Load(path);

        if (IsDocumentNull == true)
        {
            return false;
        }

        this.Root = xmldoc.DocumentElement;
        return true;
    }

    public bool CreateXmlByString(string data)
    {
        Reset();
        this.xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        // The string is parsed as XML text, not treated as a path.
        xmldoc.Load(new System.IO.StringReader(data));

        if (IsDocumentNull == true)
        {
            return false;
        }

        this.Root = xmldoc.DocumentElement;
        return true;
    }
}
