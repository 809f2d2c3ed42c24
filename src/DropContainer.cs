using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The drop table, read from the XML file that ships beside the game.
/// </summary>
[XmlRoot("DropCollection")]
public class DropContainer
{
	public static string filePath = Path.Combine(AppContext.BaseDirectory, "DropTable.xml");

	[XmlArray("Drops")]
	[XmlArrayItem("Drop")]
	public List<DropData> data = new List<DropData>();

	public static DropContainer Load()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(DropContainer));
		using(FileStream stream = new FileStream(filePath, FileMode.Open))
		{
			return (DropContainer)serializer.Deserialize(stream);
		}
	}
}
