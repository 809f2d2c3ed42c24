using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Drop weights of one enemy kind. enemyType is an EnemyType member name.
/// </summary>
public class DropData
{
	[XmlAttribute("EnemyType")]
	public string enemyType;
	[XmlElement("Bomb")]
	public int bomb;
	[XmlElement("Dart")]
	public int dart;
	[XmlElement("Heart")]
	public int heart;
	[XmlElement("Fruit")]
	public int fruit;
}
