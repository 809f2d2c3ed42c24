/*
 * Keeps the list of switch records in a SwitchContainer and edits it. LoadData must run before any
 * other method, since they all read container. AddItem, DeleteItem and UpdateItem save the whole
 * container straight after each change. Records are matched on scene, room index, switch type,
 * index and event name, with the scene taken from Application.loadedLevelName, so results depend
 * on which level is loaded. GetNextIndex finds a free index for a new record.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;

public class SwitchManager
{
	SwitchContainer container;
	
	[HideInInspector]
	public int roomIndex;
	public void LoadData()
	{
		container = SwitchContainer.Load();
	}
	
	public void SaveData()
	{
		SwitchContainer.Save(container);
	}
	
	/// <summary>
	/// Clears the records in memory only; nothing is written until SaveData runs.
	/// </summary>
	public void Reset()
	{
		container.data.Clear();
	}
	
	/// <summary>
	/// Stores the loaded scene's name with the new entry. No check is made for an identical record
	/// already in the list.
	/// </summary>
	public void AddItem(int roomIndex, string eventName, string description, SwitchType switchType, int index)
	{
		SwitchData newData = new SwitchData(Application.loadedLevelName, roomIndex, 
												eventName, description, (int)switchType, index);
		container.data.Add(newData);
		SaveData();
		Debug.Log("Added " + container.data.Count);
	}
	
	/// <summary>
	/// Removes the first record that matches room, type, index, event name and the loaded scene,
	/// then saves. The description plays no part in the match.
	/// </summary>
	public void DeleteItem(int roomIndex, string eventName, string description, SwitchType switchType, int index)
	{
		if(container.data == null)
		{
			Debug.Log("Empty");
		}
		string sceneName = Application.loadedLevelName;
		bool removed = false;
		for(int i = 0; i < container.data.Count; i ++)
		{
			if(container.data[i].roomIndex == roomIndex && 
				container.data[i].switchType == (int)switchType && 
				container.data[i].index == index &&
				container.data[i].eventName == eventName && 
				container.data[i].sceneName == sceneName)
			{
				container.data.RemoveAt(i);
				SaveData();
				return;
			}
		}
		if(!removed)
		{
			Debug.Log("Failed to find");
		}
	}
	
	/// <summary>
	/// Matches the first record on oldData's room, type, index and event name, and its scene must
	/// equal both the loaded scene and oldData's scene. It then overwrites all six fields from
	/// newData and saves, so a different scene in newData moves the record out of the loaded scene.
	/// </summary>
	public void UpdateItem(SwitchData oldData, SwitchData newData)
	{
		int index = -1;
		for(int i = 0; i < container.data.Count; i ++)
		{
			if(container.data[i].roomIndex == oldData.roomIndex &&
				container.data[i].sceneName == Application.loadedLevelName &&
				container.data[i].switchType == oldData.switchType &&
				container.data[i].index == oldData.index &&
				container.data[i].eventName == oldData.eventName &&
				container.data[i].sceneName == oldData.sceneName)
			{
				index = i;
				break;
			}
		}
		if(index >= 0)
		{
			container.data[index].sceneName = newData.sceneName;
			container.data[index].roomIndex = newData.roomIndex;
			container.data[index].eventName = newData.eventName;
			container.data[index].switchType = newData.switchType;
			container.data[index].index = newData.index;
			container.data[index].description = newData.description;
			
			SaveData();
			
		}
		else
		{
			Debug.Log("Failed to find");	
		}
	}
	
	/// <summary>
	/// Builds a record for the loaded scene; it is not added to the list or saved.
	/// </summary>
	public SwitchData CreateData(int roomIndex, string eventName, string description, SwitchType switchType, int index)
	{
		return new SwitchData(Application.loadedLevelName, roomIndex, eventName, 
											description, (int)switchType, index);
	}
	
	/// <summary>
	/// Looks only at records from the loaded scene.
	/// </summary>
	public List<SwitchData> SearchByRoom(int roomIndex)
	{
		List<SwitchData> results = new List<SwitchData>();
		for(int i = 0; i < container.data.Count; i ++)
		{
			if(container.data[i].roomIndex == roomIndex &&
				container.data[i].sceneName == Application.loadedLevelName)
			{
				results.Add(container.data[i]);		
			}
		}
		
		return results;
	}
	
	/// <summary>
	/// Looks at records from all scenes.
	/// </summary>
	public List<SwitchData> SearchByType(int switchType)
	{
		List<SwitchData> results = new List<SwitchData>();
		for(int i = 0; i < container.data.Count; i ++)
		{
			if(container.data[i].switchType == switchType)
			{
				results.Add(container.data[i]);		
			}
		}
		return results;
	}
	
	/// <summary>
	/// Returns the smallest non-negative index not used by records of this type; used indices {0,
	/// 1, 3} give 2. Global, BombWall, Boss and Item look across all scenes, Area only at the current
	/// scene, and Room only at records with the same room index. Any other type returns 0. room is
	/// read only for Room.
	/// </summary>
	public int GetNextIndex(SwitchType type, Room room)
	{
		int index = 0;
		if(type == SwitchType.Global)
		{
			List<SwitchData> results = new List<SwitchData>();
			for(int i = 0; i < container.data.Count; i ++)
			{
				if(container.data[i].switchType == (int)SwitchType.Global )
				{
					results.Add(container.data[i]);		
				}
			}
			
			// The scan restarts after each hit, so record order does not matter. For used indices
			// {1, 0}, 0 hits and becomes 1, the rescan hits 1 and gives 2, and a pass with no hit
			// ends the loop.
			bool unique = false;
			
			while(!unique)
			{
				unique = true;
				for(int i = 0; i < results.Count; i ++)
				{
					if(results[i].index == index)
					{
						index ++;
						unique = false;
						break;
					}
				}
			}
		}
		else if(type == SwitchType.Area)
		{
			List<SwitchData> results = new List<SwitchData>();
			
			for(int i = 0; i < container.data.Count; i ++)
			{
				if(container.data[i].switchType == (int)SwitchType.Area &&
					container.data[i].sceneName == Application.loadedLevelName)
				{
					results.Add(container.data[i]);		
				}
			}
			
			bool unique = false;
			
			while(!unique)
			{
				unique = true;
				for(int i = 0; i < results.Count; i ++)
				{
					if(results[i].index == index)
					{
						index ++;
						unique = false;
						break;
					}
				}
			}
		}
		else if(type == SwitchType.Room)
		{
			List<SwitchData> results = new List<SwitchData>();
			for(int i = 0; i < container.data.Count; i ++)
			{
				// room must not be null here, because its RoomIndex is read. The scene is not
				// compared.
				if(container.data[i].switchType == (int)SwitchType.Room &&
					container.data[i].roomIndex == room.RoomIndex)
				{
					results.Add(container.data[i]);		
				}
			}
			
			bool unique = false;
			
			while(!unique)
			{
				unique = true;
				for(int i = 0; i < results.Count; i ++)
				{
					if(results[i].index == index)
					{
						index ++;
						unique = false;
						break;
					}
				}
			}
		}
		else if(type == SwitchType.BombWall)
		{
			List<SwitchData> results = new List<SwitchData>();
			for(int i = 0; i < container.data.Count; i ++)
			{
				if(container.data[i].switchType == (int)SwitchType.BombWall)
				{
					results.Add(container.data[i]);
				}
			}
			
			bool unique = false;
			
			while(!unique)
			{
				unique = true;
				for(int i = 0; i < results.Count; i ++)
				{
					if(results[i].index == index)
					{
						index ++;
						unique = false;
						break;
					}
				}
			}
		}
		else if(type == SwitchType.Boss)
		{
			List<SwitchData> results = new List<SwitchData>();
			for(int i = 0; i < container.data.Count; i ++)
			{
				if(container.data[i].switchType == (int)SwitchType.Boss)
				{
					results.Add(container.data[i]);
				}
			}
			
			bool unique = false;
			
			while(!unique)
			{
				unique = true;
				for(int i = 0; i < results.Count; i ++)
				{
					if(results[i].index == index)
					{
						index ++;
						unique = false;
						break;
					}
				}
			}
		}
		else if(type == SwitchType.Item)
		{
			List<SwitchData> results = new List<SwitchData>();
			for(int i = 0; i < container.data.Count; i ++)
			{
				if(container.data[i].switchType == (int)SwitchType.Item)
				{
					results.Add(container.data[i]);		
				}
			}
			
			bool unique = false;
			
			while(!unique)
			{
				unique = true;
				for(int i = 0; i < results.Count; i ++)
				{
					if(results[i].index == index)
					{
						index ++;
						unique = false;
						break;
					}
				}
			}
		}
		return index;
	}
}
