using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The switch records SwitchManager edits, kept as an XML file. A missing file loads as an empty
/// list.
/// </summary>
[XmlRoot("SwitchCollection")]
public class SwitchContainer
{
	/// <summary>
	/// The file the records are loaded from and saved to.
	/// </summary>
	public static string filePath = "SwitchData.xml";

	[XmlArray("Switches")]
	[XmlArrayItem("Switch")]
	public List<SwitchData> data = new List<SwitchData>();

	public static SwitchContainer Load()
	{
		if(!File.Exists(filePath))
		{
			return new SwitchContainer();
		}
		XmlSerializer serializer = new XmlSerializer(typeof(SwitchContainer));
		using(FileStream stream = new FileStream(filePath, FileMode.Open))
		{
			return (SwitchContainer)serializer.Deserialize(stream);
		}
	}

	public static void Save(SwitchContainer container)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SwitchContainer));
		using(FileStream stream = new FileStream(filePath, FileMode.Create))
		{
			serializer.Serialize(stream, container);
		}
	}
}
