/*
 * A switch record whose fields are all written as XML elements, naming the room by a string
 * instead of an index.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SwitchData2 
{
	[XmlElement("SceneName")]
	public string sceneName;
	[XmlElement("RoomName")]
	public string roomName;
	[XmlElement("EventName")]
	public string eventName;
	[XmlElement("Description")]
	public string description;
	[XmlElement("SwitchType")]
	public int switchType;
	[XmlElement("Index")]
	public int index;
}
