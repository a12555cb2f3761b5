/*
 * Holds the saved scene index and checkpoint, and writes or reads them as XML in data.cp under
 * Application.dataPath.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("SaveInformation")]
public class XmlManager
{
    #region Properties
    [XmlElement("Scene")]
    public int scene;
    [XmlElement("Checkpoint")]
    public int checkPoint;
    #endregion

    private static string _path =Path.Combine(Application.dataPath, "data.cp");

    /// <summary>
    /// Saves the current points.
    /// </summary>
    public void Save()
    {
        var serializer = new XmlSerializer(typeof(XmlManager));
        // FileMode.Create replaces any existing save, so each call leaves only the current values.
        using (var stream = new FileStream(_path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    /// <summary>
    /// Loads the data from xml file.
    /// </summary>
    /// <returns></returns>
    public static XmlManager Load()
    {
        var serializer = new XmlSerializer(typeof(XmlManager));
        // FileMode.Open throws if the file is missing; GameManager writes a default save first to
        // avoid that.
        using (var stream = new FileStream(_path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as XmlManager;
        }
    }
}
