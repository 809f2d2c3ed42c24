/*
 * Describes one switch record for XmlSerializer. Scene, room index, event name and description are
 * written as attributes, and type and index as elements. The parameterless constructor lets the
 * serializer create instances.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SwitchData 
{
	[XmlAttribute("SceneName")]
	public string sceneName;
	[XmlAttribute("RoomIndex")]
	public int roomIndex;
	[XmlAttribute("EventName")]
	public string eventName;
	[XmlAttribute("Description")]
	public string description;
	[XmlElement("SwitchType")]
	public int switchType;
	[XmlElement("Index")]
	public int index;
	
	public SwitchData(){}
	
	public SwitchData(string SceneName, int RoomIndex, string EventName, string Description, int type, int Index)
	{
		sceneName = SceneName;
		roomIndex = RoomIndex;
		eventName = EventName;
		description = Description;
		switchType = type;
		index = Index;
	}
}
