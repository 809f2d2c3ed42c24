/*
 * Builds and runs the playable area. Awake maps each room the area returns onto a grid of cells,
 * records each room's position and enemy state, spawns the player and loads the start room.
 * LoadRoam turns a room's data into scene objects under one parent, in this order: tiles and
 * colliders per floor, then enemies, boss, events and event scenes. RoomBounds keeps a body inside
 * the current room or hands it to ChangeRooms, which starts a RoomTransit that Update runs each
 * frame until it finishes. The dictionaries keyed by Room carry kill and respawn state from one
 * load to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake stores this instance in Game.roomManager, and other code reaches the current room and
/// these helpers through it.
/// </summary>
public class RoomManager : MonoBehaviour {

	//Inspector instance
	public Area area;//The map of rooms
	
	public AudioClip bossIntro;//The boss song to play
	public AudioClip bossLoop;
	public int bossIntroTime;
	public int bossLoopTime;
	
	public AudioClip dungeonIntro;//The dungeon song to play
	public AudioClip dungeonLoop;
	public int dungeonIntroTime;
	public int dungeonLoopTime;

	/// <summary>
	/// Chance, from 0 to 1, that TryDropItem makes an enemy drop when the low-health heart roll did
	/// not fire.
	/// </summary>
	[Range(0,1)]
	public float dropChance=0.2f;
	
	public float slowTime;
	public float poisonTime;
	public float frozenTime;
	//The play prefab
	public GameObject PlayerPref;
	public GameObject colliderObject;
	// Sound Control
	public GameObject soundPref;
	//SFX prefab
	public GameObject SFXPref;
	public GameObject enemyList;
	public GameObject eventList;
	public GameObject menuPref;
	public GameObject pausePref;
	[HideInInspector]
	public MenuControl menu;
	/// <summary>
	/// Passed to Game.StartGame when a new game begins in Awake.
	/// </summary>
	public bool debugMode=true;
	public int startBombCount=10;
	public int startBoltCount=25;
	public float poisonDPS=0.5f;
	public float minPoisonHealth=3.0f;

	//Set the frame time
	[HideInInspector]
	public float frameTime=0f;
	[HideInInspector]
	private float realTime=0f;

	//Holds and controls room transition
	[HideInInspector]
	private RoomTransit roomTransit;

	//reference to the current room
	[HideInInspector]
	public Room currentRoom;

	//A 2D array representing the currently loaded rooms
	[HideInInspector]
	public Room[,] roomArray;
	
	//Textures for block editing
	[HideInInspector]
	public Texture2D specialTileTexture;
	[HideInInspector]
	public Texture2D animatedTileTexture;

	public Dictionary<int,Sprite> specialTileList;
	public Dictionary<int,Sprite[]> animatedTileList;

	IEnumerator transit;
	private List<Room> destroyList;
	 /// <summary>
	 /// Grid row and column of each room's top-left cell, filled once in Awake. LoadRoam places a
	 /// room's objects from it and throws for a room that was never added.
	 /// </summary>
	 public Dictionary<Room, RoomPos> roomPositions;
	
	//Number of respawns on enemies (have to leave the room and return based on this number)
	private int respawnNumber=4;

	//keep track of the number of respawns on enemies
	public Dictionary<Room,List<Room>> respawnCountList;
	//keep track of which enemies on a specific room are dead
	public Dictionary<Room,List<bool>> enemyDeadList;
	
	/// <summary>
	/// Awake and Restart load the room at (roomStartRow, roomStartCol), put the player at tile
	/// (playerStartRow, playerStartCol) inside it, and set the player to startFloor. SetPlayerStart
	/// rewrites these fields.
	/// </summary>
	public int startFloor;
	public int roomStartRow;
	public int roomStartCol;
	public int playerStartRow;
	public int playerStartCol;

	private void Awake(){
		
		Game.roomManager=this;
		GameObject cameraControl=new GameObject("_CameraControl");
		// The main camera is parented to the new object at the same position, so CameraControl
		// moves the camera by moving its parent.
		Camera.main.transform.position=cameraControl.transform.position;
		Camera.main.transform.parent=cameraControl.transform;
		
		Game.camera=cameraControl.AddComponent<CameraControl>();
		realTime=0;
		SoundControl sound=Instantiate(soundPref).GetComponent<SoundControl>();
		sound.Init();
		Game.sound.PlayDungeonSong();

		destroyList=new List<Room>();
		roomPositions=new Dictionary<Room, RoomPos>();
		respawnCountList=new Dictionary<Room, List<Room>>();
		enemyDeadList=new Dictionary<Room, List<bool>>();


		specialTileList=new Dictionary<int, Sprite>();
		animatedTileList=new Dictionary<int, Sprite[]>();


		//Create an array to hold references to each room
		roomArray=new Room[area.Height,area.Width];
		
		//Initializes the area
		for(int col=0;col<area.Width;col++){
			for(int row=0;row<area.Height;row++){
				Room r=area.GetRoom(row,col);
				
				if(r!=null){
				
					// A room bigger than one cell fills every cell it covers, so a lookup from any
					// covered cell finds it. For example, Width 2*SizeX and Height SizeY at row 1,
					// col 3 fill [1,3] and [1,4]. A room that runs past the grid edge makes this
					// write throw.
					for(int j=0;j<r.Width/Room.SizeX;j++){
						for(int i=0;i<r.Height/Room.SizeY;i++){
							roomArray[row+i,col+j]=r;
						}
					}
					// Dictionary.Add throws on a repeated key, so GetRoom must return each room at
					// one cell only.
					roomPositions.Add(r, new RoomPos(row,col));
					respawnCountList.Add(r, new List<Room>());
					List<bool> deadList=new List<bool>();
					// One flag per spawn entry, all false at first. LoadRoam skips entries set to
					// true and clears them again after enough other rooms have been visited.
					for(int k=0;k<r.enemySpawnList.Count;k++){
						deadList.Add(false);
					}
					enemyDeadList.Add(r,deadList);
				}
			}
		}

		Room room=area.GetRoom(roomStartRow,roomStartCol);
		if(room!=null){
			currentRoom=room;

			GameObject playerObject=Instantiate(PlayerPref);
			
			// LoadRoam must run before the player is placed, because it creates the roomObjects
			// whose position the formula below reads.
			LoadRoam(room);
			//Initializes the player based on the area data
			playerObject.GetComponent<PlayerControl>().floor=startFloor;
			// The player is placed at the start tile, counted from the room's top-left with y
			// going down into negatives. Col 2 gives x = origin.x + 3*tileWidth - 0.08. z is fixed
			// at -60.
			playerObject.transform.position=new Vector3(room.roomObjects.transform.position.x+(playerStartCol+1)*Game.tileWidth-0.08f,room.roomObjects.transform.position.y+(playerStartRow+1)*-Game.tileWidth+0.08f,-60);

			menu=Instantiate(menuPref).GetComponent<MenuControl>();

			Game.camera.TeleportCamera(playerObject.transform.position);
			// A saved game is restored as it is. Only a new game gets the inspector's bolt and
			// bomb counts.
			if(Game.loadGame){
				Game.LoadGame();
			}
			else{
				Game.StartGame(debugMode);
				Inventory.boltCount=startBoltCount;
				Inventory.bombCount=startBombCount;
			}
		}
		else{
			Debug.Log("Failed to find Room");
		}
		}

	// Use this for initialization
	private void Start () {
		//Force the game to play
		Game.gameState=GameState.Play;
	}
	
	// Update is called once per frame
	private void Update () {
		//Constantly update the frame time
		frameTime+=Time.deltaTime;
		// frameTime is wound back by 10080 (7*24*60) whenever it passes that value, so it never
		// grows past that bound.
		if(frameTime>7*24*60f){
			frameTime-=7*24*60f;
		}
		//Run any room transition currently running
		if(roomTransit!=null){
			// On the frame the transition reports it is finished, the camera is locked again
			// (ChangeRooms unlocked it) and the transit is dropped without another Run.
			if(roomTransit.isFinished()){
				Game.camera.LockCamera();
				roomTransit=null;
				return;
			}
			//Run the room transition
			roomTransit.Run();
		}
	}

	/// <summary>
	/// Spawns one SFX prefab at pos. A positive num picks its animation through the Animator
	/// integer "effect". Zero or less leaves the prefab's default state.
	/// </summary>
	public void CreateEffect(int num,Vector3 pos){
		GameObject clone=Instantiate(SFXPref);
		Animator animControl=clone.GetComponent<Animator>();
		
		if(num>0){
			animControl.SetInteger("effect",num);
		}
		clone.transform.position=pos;
	}

	/// <summary>
	/// Returns to the start room and resets the player. Nothing happens if the area has no room at
	/// the start cell.
	/// </summary>
	public void Restart(){
		Room nextRoom=area.GetRoom(roomStartRow,roomStartCol);
		if(nextRoom!=null){
			Game.camera.FadeIn();
			// The old room's objects are destroyed first, because LoadRoam only destroys the
			// objects of the room it is given.
			Destroy(currentRoom.roomObjects);
			currentRoom=nextRoom;
			
			LoadRoam(nextRoom);
			Game.gameState=GameState.Play;
			Time.timeScale=1;
			Game.player.GetComponent<Animator>().SetBool("enable",true);
			Game.player.floor=startFloor;
			// Health and magic are reset to a fixed 100, not to a stored maximum.
			Game.player.Health=100;
			Game.player.Magic=100;
			// The player is placed with the same formula Awake uses, after LoadRoam has given
			// nextRoom its new roomObjects.
			Game.player.MyTransform=new Vector3(nextRoom.roomObjects.transform.position.x+(playerStartCol+1)*Game.tileWidth-0.08f,nextRoom.roomObjects.transform.position.y+(playerStartRow+1)*-Game.tileWidth+0.08f,-60f);
			Game.camera.TeleportCamera(Game.player.transform.position);
			Game.camera.LockCamera();
			//Switch music
			Game.sound.PlayDungeonSong();
		}
	}

	//Create a room based on the rooms data
	private void LoadRoam(Room room){

		// Rebuilds the room from its data every time it is entered. The caller must set
		// currentRoom to room first, because the enemy pass below reads currentRoom.
		Debug.Log("Loading Room ");

		Game.ResetRoomSwitches();
		
		room.visited=true;
		
		//Clear out everything
		
		//Destroy all projectiles and pickups, etc..
		GameObject[] projectileList=GameObject.FindGameObjectsWithTag("Projectile");
		// Objects tagged Projectile, Clear or BossSpawn are found by tag, not through the room
		// parent. Drops made by TryDropItem carry the Clear tag, so they disappear on every load.
		foreach(GameObject obj in projectileList){
			Destroy(obj);
		}
		
		GameObject[] clearList=GameObject.FindGameObjectsWithTag("Clear");
		foreach(GameObject obj in clearList){
			Destroy(obj);
		}

		GameObject[] bossSpawnList=GameObject.FindGameObjectsWithTag("BossSpawn");
		for(int i=0;i<bossSpawnList.Length;i++){
			Destroy(bossSpawnList[i]);
		}

		//Destroy the previous room objects
		if(room.roomObjects!=null){
			// A room entered before still has its old parent object. Destroying it removes every
			// tile, collider and enemy built for it last time.
			Destroy(room.roomObjects);
		}
		
		GameObject roomObj=new GameObject("Room Objects");
		
		room.roomObjects=roomObj;
		
		//Get the position
		if(room==null){
			Debug.Log("NUUUUUUUUUUUUUUUUUUUUULLLLLLLLLLLLLLLLL");
		}

		RoomPos pos=roomPositions[room];
		
		// The room origin is its top-left cell scaled to world units, with y going down into
		// negatives. Row 2, col 3 gives (3*SizeX*tileWidth, -2*SizeY*tileWidth, 0).
		roomObj.transform.position=new Vector3(pos.col *Game.tileWidth*Room.SizeX, pos.row *-Game.tileWidth*Room.SizeY,0);




		//Generate the room
		if(room!=null){
			List<GameObject> walkBlockList=new List<GameObject>();
	
			
			int numLayers=room.Layers;
			int numFloors=room.Floors;
			
			int spTextureHeight=room.texture.height-16;
			int texHeight=room.Height*16-1*16;
			int disableTile=0;

			// There is one pass per floor, plus a final pass (k == numFloors) that draws the tile
			// layers above the top floor and makes no colliders. disableTile holds the next tile
			// layer to draw and carries over between passes, so each pass continues from where the
			// last one stopped, up to its maxLayer.
			for(int k=0;k<=numFloors;k++){
				//Generate the tiles
				
				
				if(k<numFloors && room.useSwitch && Game.CheckSwitch(SwitchType.Global,room.switchIndex) && room.GetCollisionLayer(k).floorToggle){
					
					// A floor switched off by the room's global switch is skipped entirely. It
					// gets no colliders, and disableTile jumps past its FloorLayer, so the layers
					// up to and including that one are never drawn.
					disableTile=room.GetCollisionLayer(k).FloorLayer+1;
					Debug.Log("Disable "+k);
					continue;
				}
				
				ColliderObject cObject=colliderObject.GetComponent<ColliderObject>();
				
				// Each pass makes its own Collision parent, including the final pass, which leaves
				// it empty.
				GameObject collisionParent=new GameObject("Collision");
				collisionParent.transform.parent=roomObj.transform;
				
				//Generate the collision tiles
				if(cObject!=null && k<numFloors){
					float floorHeight=room.Height*Game.tileWidth;
					
					for(int i=0;i<room.Height;i++){
						for(int j=0;j<room.Width;j++){
							int c=room.GetCollision(i,j,k);
							
							int d=room.GetCollisionLayer(k).FloorLevel;
							
							// Collision codes work like this: 77 and up makes an enemy block, 70
							// to 76 a door block. Below 70 the code packs a group (c/14) and a
							// shape (c%14), where shape 0 is empty. For example, 31 gives group 2
							// and shape 3, which is sent to CreateCollider as shape 2.
							if(c>=77){
								
								// Cell (i,j) maps to world space in tileWidth steps from the room
								// origin, with rows going down. z is the floor's FloorLevel times
								// Game.DepthMultipler.
								GameObject block=cObject.CreateBlockEnemy(new Vector3(j*Game.tileWidth+roomObj.transform.position.x, i*-Game.tileWidth+roomObj.transform.position.y,d*Game.DepthMultipler));
								block.transform.parent=collisionParent.transform;
								
								walkBlockList.Add(block);
							}
							else if(c>=7*2*5){
								
								GameObject block=cObject.CreateBlockDoor(new Vector3(j*Game.tileWidth+roomObj.transform.position.x, i*-Game.tileWidth+roomObj.transform.position.y,d*Game.DepthMultipler));
								block.transform.parent=collisionParent.transform;
								walkBlockList.Add(block);
							}
							else{
								int value=c/14;
								
								// Group 2 cells are left out when the room's disableDeepWater flag
								// is set and its global switch is on.
								if(value==2 && room.disableDeepWater){
									if(room.useSwitch && Game.CheckSwitch(SwitchType.Global,room.switchIndex))
										continue;
								}
								
								//Get the tile number (0-13)
								c=c%14;
								
								//Skip if air
								if(c==0){
									continue;
								}
								
								//Decrement to compensate for 0 being air
								c--;
								
								GameObject collider=cObject.CreateCollider(c,new Vector3(j*Game.tileWidth+roomObj.transform.position.x, i*-Game.tileWidth+roomObj.transform.position.y,d*Game.DepthMultipler),value);
								collider.transform.parent=collisionParent.transform;
								walkBlockList.Add(collider);
							}
						}
					}
				}
				
				int maxLayer;
				int minLayer;
				
				// Tile layers from disableTile up to, but not including, maxLayer belong to this
				// pass, and minLayer sets their depth. The final pass reads floor k-1, so it
				// relies on the room having at least one floor.
				if(k==numFloors){
					maxLayer=numLayers;
					minLayer=room.GetCollisionLayer(k-1).FloorLevel+1;
				}
				else{
					maxLayer=room.GetCollisionLayer(k).FloorLayer;
					minLayer=room.GetCollisionLayer(k).FloorLevel;
				}
				
				
				GameObject depthTiles=new GameObject("Depth Tiles");
				depthTiles.transform.position=roomObj.transform.position;
				depthTiles.transform.parent=roomObj.transform;
				
				GameObject animatedTiles=new GameObject("Animated Tiles");
				animatedTiles.transform.position=roomObj.transform.position;
				animatedTiles.transform.parent=roomObj.transform;
				
				
				
				//Generate the floors' tiles
				
				//Generate the special Tiles
				for(;disableTile<maxLayer;disableTile++){
					//Generate the animated tiles
					for(int i=0;i<room.Height;i++){
						for(int j=0;j<room.Width;j++){
							
							AnimatedTileData animatedTileData=room.GetAnimatedTile(i,j,disableTile);
							if(animatedTileData!=null){
								Sprite[] animSprites=new Sprite[animatedTileData.frames];
								
								// The animated atlas is split into 2 columns by 4 rows of blocks,
								// one block per frame. division1 and division2 give a block's size
								// in 16-pixel tiles.
								int division1=animatedTileTexture.width/16/2;
								int division2=animatedTileTexture.height/16/4;
								
								for(int q=0;q<animatedTileData.frames;q++){
									
									float frameOffsetX=0;
									float frameOffsetY=0;
									
									// Frame q comes from block column q%2 and block row q/2, so q
									// = 5 lands one block right and two blocks down. Frames past 7
									// keep offset zero and repeat frame 0's cell.
									if(q==0){
										frameOffsetX=0;
										frameOffsetY=0;
									}
									else if(q==1){
										frameOffsetX=1*division1;
										frameOffsetY=0;
									}
									else if(q==2){
										frameOffsetX=0;
										frameOffsetY=1*division2;
									}
									else if(q==3){
										frameOffsetX=1*division1;
										frameOffsetY=1*division2;
									}
									else if(q==4){
										frameOffsetX=0;
										frameOffsetY=2*division2;
									}
									else if(q==5){
										frameOffsetX=1*division1;
										frameOffsetY=2*division2;
									}
									else if(q==6){
										frameOffsetX=0;
										frameOffsetY=3*division2;
									}
									else if(q==7){
										frameOffsetX=1*division1;
										frameOffsetY=3*division2;
									}
									
									// Texture rows count up from the bottom, so the tile row is
									// flipped: row r starts at height - 16 - r*16 pixels.
									Sprite newSprite=Sprite.Create(animatedTileTexture, new Rect((animatedTileData.j+frameOffsetX)*16,(animatedTileTexture.height-16)-(animatedTileData.i+frameOffsetY)*16,16,16),Vector2.zero);
									
									animSprites[q]=newSprite;
									
								}
								
								GameObject tileObject=new GameObject();
								tileObject.name="AnimatedTile";
								SpriteRenderer spriteRenderer=tileObject.AddComponent<SpriteRenderer>();
								spriteRenderer.sprite=animSprites[0];
								
								AnimatedTileObject animTile=tileObject.AddComponent<AnimatedTileObject>();
								
								animTile.Init(animSprites,animatedTileData.frameRate,animatedTileData.frames);
								
								// Sprites pivot at their bottom-left corner, so the extra
								// -tileWidth puts the sprite's top on the cell's top edge. All
								// animated tiles of one pass share the flat depth of minLayer.
								Vector3 tilePos=new Vector3(j*Game.tileWidth,i*-Game.tileWidth-Game.tileWidth,0);
								tilePos.z=Game.GetFloorDepth(minLayer);
								tileObject.transform.position=animatedTiles.transform.position+tilePos;
								
								
								tileObject.transform.parent=animatedTiles.transform;
							}
							
						}
					}
					
					
					
					TileLayer tileLayer=room.GetTileLayer(disableTile);
					// Special tiles are drawn per tile layer, so each layer in this pass adds its
					// own list.
					for(int l=0;l<tileLayer.SpecialListCount;l++){
						SpecialTileData specialTileData=tileLayer.GetSpecialTile(l);
						
						int index=specialTileData.i+specialTileData.j*room.Height;
						
						Sprite currentSprite;

						currentSprite=Sprite.Create(specialTileTexture, new Rect(specialTileData.j*16,(specialTileTexture.height-16)-specialTileData.i*16,16,16),Vector2.zero);
						

						GameObject clone=new GameObject();
						SpriteRenderer spriteRenderer=clone.AddComponent<SpriteRenderer>();
						spriteRenderer.sprite=currentSprite;
						
						// The tile's x and y are used as offsets from the room origin, with y
						// flipped and moved one tile down to suit the bottom-left pivot.
						Vector3 tilePos=new Vector3(specialTileData.x,specialTileData.y*-1-Game.tileWidth,0);

						Vector3 pivotOffset=new Vector3(0.08f,0);
						// Unlike the animated tiles, each special tile gets its own depth, looked
						// up at a point 0.08 right of its corner on minLayer.
						tilePos.z=Game.GetGobalDepth(roomObj.transform.position+tilePos+pivotOffset,minLayer);
						
						clone.transform.position=depthTiles.transform.position+tilePos;
						clone.transform.parent=depthTiles.transform;
					}
					
					
				}//END OF TILES
			}
			

			
			
			
			
			
			//Generate the enemies
			GameObject enemyListO=new GameObject("Enemies");
			enemyListO.transform.position=roomObj.transform.position;
			enemyListO.transform.parent=roomObj.transform;
			
			
			
			
			
			// Every other room records each distinct room entered since it was left. Leaving A and
			// then entering B, C, B, D, E fills A's list with B, C, D and E. Once that reaches
			// respawnNumber (4), all of A's enemies are marked alive again.
			foreach(KeyValuePair<Room, List<Room>> item in respawnCountList){
				if(item.Key!=room){
					List<Room> visitedRooms=item.Value;
					if(!visitedRooms.Contains(room)){
						visitedRooms.Add(room);
					}
				}
				
				// The list is not emptied here, so a room at the limit is reset again on every
				// load until it is entered.
				if(respawnCountList[item.Key].Count>=respawnNumber){
					for(int i=0;i<enemyDeadList[item.Key].Count;i++){
						enemyDeadList[item.Key][i]=false;
					}
				}
				
			}

			// Entering a room starts its own count again from zero.
			respawnCountList[room].Clear();
			
			EnemyList eList=enemyList.GetComponent<EnemyList>();
			// Entries marked dead are skipped. A spawn that returns null leaves its flag false, so
			// it is tried again on the next load.
			for(int i=0;i<currentRoom.enemySpawnList.Count;i++){
				if(enemyDeadList[currentRoom][i]==true)
					continue;
				Rect spawnBox=currentRoom.spawnBoxList[currentRoom.enemySpawnList[i].spawnBox];
				
				GameObject enemyClone=eList.SpawnEnemy(currentRoom.enemySpawnList[i].enemyType,spawnBox,new Vector2(roomObj.transform.position.x,roomObj.transform.position.y));
				
				if(enemyClone!=null){
					EnemyControl enemyCon=enemyClone.GetComponent<EnemyControl>();
					// index is the entry's position in enemySpawnList, which matches its slot in
					// enemyDeadList[currentRoom].
					enemyCon.index=i;
					enemyCon.enemyType=currentRoom.enemySpawnList[i].enemyType;
					enemyClone.transform.parent=enemyListO.transform;
					
					enemyCon.SetDepth(currentRoom.enemySpawnList[i].floor);
					
					
				}
				else{
					continue;
				}
				
				
				
				
			}


			
			
			//Generate bosses
			BossSpawn bossSpawnObj = room.bossSpawn;
			if(bossSpawnObj!=null && bossSpawnObj.BossPref!=null){
				
				// When the room's boss switch is set, only the remanent prefab (if any) is placed,
				// at Game.GetRemenantPosition. Otherwise the boss itself is created.
				if(Game.CheckSwitch(SwitchType.Boss,bossSpawnObj.bossIndex)){
					
					if(bossSpawnObj.remanentPref!=null){
						
						GameObject remanent=Instantiate(bossSpawnObj.remanentPref);
						
						remanent.transform.position=Game.GetRemenantPosition(bossSpawnObj.remanentIndex);
						
						remanent.transform.parent=room.roomObjects.transform;
					}
					
				}
				else{
					//Create the boss
					GameObject bossObject=Instantiate(bossSpawnObj.BossPref);
					
					//set position
					bossObject.transform.position=new Vector3(bossSpawnObj.spawnPosition.x*Game.tileWidth,bossSpawnObj.spawnPosition.y*-Game.tileWidth,0)+enemyListO.transform.position;
					
					//set the depth
					bossObject.transform.position+=new Vector3(0,0, Game.GetGobalDepth(bossObject.transform.position,bossSpawnObj.floor));
					
					//Assign the parent object
					
					
					bossObject.transform.parent=enemyListO.transform;
					
					BossControl bossControl=bossObject.GetComponent<BossControl>();
					
					bossControl.floor=room.bossSpawn.floor;
					bossControl.bossSwitchIndex=room.bossSpawn.bossIndex;
					// The fight starts with the boss: its song replaces the dungeon's.
					Game.sound.PlayBossSong();
				}
				
			}
			
			
			GameObject eventListO=new GameObject("Events");
			eventListO.transform.position=roomObj.transform.position;
			eventListO.transform.parent=roomObj.transform;
			//Generate the events
			EventList events=eventList.GetComponent<EventList>();
			// Each event is loaded from its data. Whether it gets a path decides what it is
			// parented to and whether it is offset.
			for(int i=0;i<room.eventDataList.Count;i++){
				GameObject eventObject=events.LoadEvent(room.eventDataList[i]);//This is the clone of the prefab
				bool exists=false;
				// Only the first path whose eventData equals this event's data is used. The event
				// then moves under that path's Pather.
				for(int j=0;j<room.eventPathList.Count;j++){
					if(room.eventPathList[j].eventData==room.eventDataList[i]){
						PathData pathData=room.eventPathList[j];
						
						exists=true;
						
						Pather pather=Instantiate(events.EventPathPref).GetComponent<Pather>();
						pather.pathArray=new Vector2[pathData.nodes.Count];
						
						pather.transform.position=eventListO.transform.position;
						pather.transform.parent=eventListO.transform;
						pather.floor=pathData.floor;
						//Assign waypoints and convert them to world space
						for(int k=0;k<pathData.nodes.Count;k++){
							// Waypoints are in tiles and become world points: node (2,3) becomes
							// (origin.x + 2*tileWidth, origin.y - 3*tileWidth).
							pather.pathArray[k]=pathData.nodes[k];
							
							pather.pathArray[k].x*=Game.tileWidth;
							pather.pathArray[k].y*=-Game.tileWidth;
							pather.pathArray[k].x+=eventListO.transform.position.x;
							pather.pathArray[k].y+=eventListO.transform.position.y;
						}
						
						//Assign path speed and looping
						pather.loop=pathData.loop;
						
						pather.name=pathData.name;
						
						pather.forwardSpeed=pathData.speed;
						pather.reverseSpeed=pathData.speed2;
						
						pather.useSwitch=pathData.useSwitch;
						pather.switchType=pathData.switchType;
						pather.switchIndex=pathData.index;
						
						eventObject.transform.parent=pather.transform;
						break;
					}
				}
				if(!exists){
					// An event with no path gets its position moved by the room origin and sits
					// under the Events parent.
					eventObject.transform.position+=eventListO.transform.position;
					eventObject.transform.parent=eventListO.transform;
				}
			}

			if(room.eventSceneList!=null){
				GameObject eventSceneListO=new GameObject("Event Scenes");
				eventSceneListO.transform.position=roomObj.transform.position;
				eventSceneListO.transform.parent=roomObj.transform;
				
				for(int i=0;i<room.eventSceneList.Count;i++){
					if(room.eventSceneList[i]!=null){
						GameObject scene=Instantiate(room.eventSceneList[i]);//This is the clone of the prefab
						
						// eventScenePositions is read by the same index as eventSceneList, so it
						// needs at least as many entries. Positions are in tiles, with y going
						// down.
						scene.transform.position=eventSceneListO.transform.position+new Vector3(room.eventScenePositions[i].x*Game.tileWidth,room.eventScenePositions[i].y*-Game.tileWidth);
						scene.transform.parent=eventSceneListO.transform;
						
					}
				}
			}




			
		}
		
	}
	
	//Called by when an exit is triggered by the player
	public void ChangeRooms(Room room,Direction dir, int tiles){
		
		if(room==currentRoom)//can't trigger a room change if there is no change to trigger
			return;
		
		Vector2 offset=new Vector2(Game.tileWidth*Room.SizeX,-Game.tileWidth*Room.SizeY);
		
		// This is measured on the room being left, before currentRoom changes. Since offset.y is
		// negative, it is the old room's bottom edge raised by one cell height.
		float lowerBound=LowerBounds-offset.y;
		
		Game.camera.UnlockCamera();
		Game.camera.snap=false;
		
		//Initialize transition
		roomTransit=new RoomTransit();
		roomTransit.direction=dir;
		
		// The old room's objects go to the transit before LoadRoam builds the new room, and
		// LoadRoam leaves them alone.
		roomTransit.roomObjects=currentRoom.roomObjects;
		roomTransit.preTiles=tiles;
		
		roomTransit.InitEvent();
		
		// Leaving a living boss ends its song; LoadRoam starts it again for a room with a boss.
		if(currentRoom.bossSpawn!=null && currentRoom.bossSpawn.BossPref!=null && !Game.CheckSwitch(SwitchType.Boss,currentRoom.bossSpawn.bossIndex)){
			Game.sound.PlayDungeonSong();
		}
		
		//Load the new room
		currentRoom=room;
		
		LoadRoam(room);
		
		//Calculate differences between heights			
		if(dir==Direction.Right || dir==Direction.Left){
			// After LoadRoam this reads the new room. For a sideways move, a lower or higher
			// bottom sets yShift from the player's height, rounded to hundredths. For example, if
			// the new room is lower, with lowerBound -1.0 and player y -1.234, yShift is -0.23.
			// Equal bottoms give no shift.
			float secondLowerBound=LowerBounds-offset.y;

			if(secondLowerBound<lowerBound){

				float dif=lowerBound-Game.player.transform.position.y;
				if(dif>0){
					dif=-Mathf.Round(dif*100)/100;
					roomTransit.yShift=dif;
				}
			}
			else if(secondLowerBound>lowerBound){
				float dif=secondLowerBound-Game.player.transform.position.y;
				if(dif>0){
					dif=Mathf.Round(dif*100)/100;
					roomTransit.yShift=dif;
				}
			}
		}
		else{
			
		}
	}
	
	/// <summary>
	/// The bounds come from the current room's object origin and its size in tiles. Upper is the
	/// origin y, and Lower is tileWidth*Height below it.
	/// </summary>
	public float LeftBounds{
		get{
			return currentRoom.roomObjects.transform.position.x;
		}
	}
	public float RightBounds{
		get{
			return currentRoom.roomObjects.transform.position.x+currentRoom.Width*Game.tileWidth;
		}
	}
	public float UpperBounds{
		get{
			return currentRoom.roomObjects.transform.position.y;
		}
	}
	public float LowerBounds{
		get{
			return currentRoom.roomObjects.transform.position.y+currentRoom.Height*-Game.tileWidth;
		}
	}
	/// <summary>
	/// Top-left corner of the current room.
	/// </summary>
	public Vector2 Position{
		get{
			return new Vector2(LeftBounds,UpperBounds);
		}
	}
	
	/// <summary>
	/// Spawns the listed enemies, all in the current room's first spawn box, each with effect 4
	/// drawn slightly in front. They are parented under a new object inside the room, so the next
	/// load removes them. Only non-null spawns are returned. index is the position in spawnList and
	/// has no tie to enemyDeadList.
	/// </summary>
	public List<GameObject> SpawnEnemies(List<EnemyType> spawnList){
		List<GameObject> spawned=new List<GameObject>();

		EnemyList eList=enemyList.GetComponent<EnemyList>();

		GameObject parentObject=new GameObject("SpawnEnemies");
		parentObject.transform.parent=currentRoom.roomObjects.transform;
		
		for(int i=0;i<spawnList.Count;i++){
			GameObject enemyClone=eList.SpawnEnemy(spawnList[i],Game.roomManager.currentRoom.spawnBoxList[0],new Vector2(currentRoom.roomObjects.transform.position.x,currentRoom.roomObjects.transform.position.y));
			
			if(enemyClone!=null){
				EnemyControl enemyCon=enemyClone.GetComponent<EnemyControl>();
				Game.roomManager.CreateEffect(4,enemyClone.transform.position+new Vector3(0,0,-0.01f));

				enemyCon.trapSpawn=true;
				enemyCon.index=i;
				enemyClone.transform.parent=parentObject.transform;;
				spawned.Add(enemyClone);
				
				
			}
		}

		return spawned;
	}
	
	
	/// <summary>
	/// The body's centre is taken as myTransform plus box.offset. On each axis it either changes
	/// room, when a neighbour lies 0.32 past the crossed edge, or is pushed back inside. Returns
	/// false only when no room is loaded.
	/// </summary>
	public bool RoomBounds(ref Vector3 myTransform, ref BoxCollider2D box){
		if(currentRoom==null){
			return false;
		}
		Room r=null;
		
		float x=myTransform.x+box.offset.x;
		float y=myTransform.y+box.offset.y;
		
		float width=currentRoom.Width*Game.tileWidth;
		float height=currentRoom.Height*Game.tileWidth;
		
		int row=(int)((myTransform.x-currentRoom.roomObjects.transform.position.x)/(Room.SizeX*Game.tileWidth));
		int col=(int)((myTransform.y-currentRoom.roomObjects.transform.position.y)/-(Room.SizeY*Game.tileWidth));
		
		if(x-box.size.x/2<LeftBounds){
			r=FindAdjRoom(myTransform+new Vector3(-0.32f,0,0));
			
			if(r!=null){
				ChangeRooms(r,Direction.Left,0);
			}
			else{
				myTransform.x=currentRoom.roomObjects.transform.position.x+box.size.x/2;
			}
		}
		else if(x+box.size.x/2>RightBounds){
			r=FindAdjRoom(myTransform+new Vector3(0.32f,0,0));
			
			if(r!=null){
				ChangeRooms(r,Direction.Right,0);
			}
			else{
				myTransform.x=currentRoom.roomObjects.transform.position.x+width-box.size.x/2;
			}
		}
		
		
		
		// The vertical test runs after any horizontal room change, so it measures against the new
		// currentRoom.
		if(y-box.size.y/2<LowerBounds){
			r=FindAdjRoom(myTransform+new Vector3(0,-0.32f,0));
			
			if(r!=null){
				ChangeRooms(r,Direction.Down,0);
			}
			else{
				myTransform.y=currentRoom.roomObjects.transform.position.y-height+box.size.y/2+0.04f;
			}
		}
		else if(y+box.size.y/2>UpperBounds-0.12f){
			r=FindAdjRoom(myTransform+new Vector3(0,0.32f,0));
			
			if(r!=null){
				ChangeRooms(r,Direction.Up,0);
			}
			else{
				myTransform.y=currentRoom.roomObjects.transform.position.y-box.size.y/2-0.16f;
				
			}
		}
		return true;
	}
	
	
	/// <summary>
	/// Gives the neighbour cell of the current room's top-left grid cell, where area.RoomPosition
	/// yields x as column and y as row. tiles is not read. At the grid edge the index is out of
	/// range and the access throws.
	/// </summary>
	public Room FindAdjRoom(Direction dir,int tiles){
		Vector2 pos=area.RoomPosition(currentRoom);
		
		int i=(int)pos.x;
		int j=(int)pos.y;
		Debug.Log(i+" , "+j);
		if(dir==Direction.Up){
			return roomArray[j-1,i];
		}
		else if(dir==Direction.Right){
			// A room spans Width/SizeX cells across and Height/SizeY down from its top-left cell.
			return roomArray[j,i+currentRoom.Width/Room.SizeX];
		}
		else if(dir==Direction.Down){
			return roomArray[j+currentRoom.Height/Room.SizeY,i];
		}
		else if(dir==Direction.Left){
			return roomArray[j,i-1];
			
		}
		return null;
		
	}
	/// <summary>
	/// World point to grid cell by floor division, with the area's top-left at world (0,0). A
	/// point outside the grid has no room.
	/// </summary>
	public Room FindAdjRoom(Vector3 point){
		
		int x=(int)Mathf.Floor(point.x/(Game.tileWidth*Room.SizeX));
		// For example, y = -1.5*SizeY*tileWidth divides to 1.5 and floors to row 1.
		int y=(int)Mathf.Floor(point.y/(-Game.tileWidth*Room.SizeY));
		if(x<0 || y<0 || y>=roomArray.GetLength(0) || x>=roomArray.GetLength(1))
			return null;
		return roomArray[y,x];
	}
	/// <summary>
	/// At or below a quarter of max health, an 80% roll drops a heart. If that roll fails, or
	/// health is higher, the dropChance roll follows, and its item type comes from the weights in
	/// the drop data for enemyType.
	/// </summary>
	public void TryDropItem(EnemyType enemyType, Vector3 pos, int floor){
		
		if(Game.player.curHealth/Game.player.maxHealth<=0.25f && UnityEngine.Random.Range(0f,1f)<=0.8f){
			GameObject itemObject=Instantiate(eventList.GetComponent<EventList>().ItemPref);
			SE_Item item=itemObject.GetComponent<SE_Item>();
			item.name="Drop";
			item.itemType=ItemType.Heart;
			item.useIndex=false;
			itemObject.transform.position=pos;
			item.floor=floor;
			item.tag="Clear";
		}
		else if(UnityEngine.Random.Range(0f,1f)<=dropChance){
			DropContainer container=DropContainer.Load();
			DropData data=null;
			
			for(int i=0;i<container.data.Count;i++){
				// Enum.Parse throws when a stored name is not an EnemyType. With no matching
				// entry, nothing drops.
				EnemyType temp=(EnemyType)Enum.Parse(typeof(EnemyType),container.data[i].enemyType);
				
				if(temp==enemyType){
					data=container.data[i];
					break;
				}
			}
			
			if(data==null){
				Debug.Log("Failed drop");
				return;
			}
			
			GameObject itemObject=Instantiate(eventList.GetComponent<EventList>().ItemPref);
			SE_Item item=itemObject.GetComponent<SE_Item>();
			item.name="Drop";
			item.useIndex=false;
			itemObject.transform.position=pos;
			item.floor=floor;
			item.tag="Clear";
			// Weights are normalised and summed in order. Bomb 1, dart 1, heart 2, fruit 0 give
			// the thresholds 0.25, 0.5, 1.0 and 1.0, so rand 0.6 picks Heart.
			float sum=data.bomb+data.dart+data.heart+data.fruit;
			float cumu=0;
			float rand=UnityEngine.Random.Range(0f,1f);
			
			//Bomb Drop
			cumu+=data.bomb/sum;
			if(rand<=cumu){
				item.itemType=ItemType.Bomb;
				return;
			}
			
			//Dart Pickup
			cumu+=data.dart/sum;
			if(rand<=cumu){
				item.itemType=ItemType.Dart;
				return;
			}
			
			//Heart Pickup
			cumu+=data.heart/sum;
			if(rand<=cumu){
				item.itemType=ItemType.Heart;
				return;
			}
			
			//Fruit Pickup
			cumu+=data.fruit/sum;
			if(rand<=cumu){
				item.itemType=ItemType.Fruit;
				return;
			}
			Debug.Log(cumu);
			// This is reached when rounding leaves cumu below rand, or when all weights are zero:
			// 0/0 gives NaN and every comparison fails. Both cases give a heart.
			item.itemType=ItemType.Heart;
			
		}
		
	}
	
	/// <summary>
	/// True when every spawn flag of the room is set, and also when the room has no spawns. Throws
	/// for a room that was never added in Awake.
	/// </summary>
	public bool isEnemyClear(Room room){
		for(int i=0;i<enemyDeadList[room].Count;i++){
			if(enemyDeadList[room][i]==false){
				Debug.Log("Alive");
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Passes the move to the running transition only if it goes in the same direction. Returns
	/// whether it did.
	/// </summary>
	public bool EnterRoom(Direction dir,float move){
		if(roomTransit!=null && roomTransit.direction==dir){
			roomTransit.SetTiles=move;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Turns room into its grid cell (x column, y row) and stores it with the tile inside it, for
	/// the next Restart.
	/// </summary>
	public void SetPlayerStart(int row, int col, Room room){
		Vector2 pos=area.RoomPosition(room);
			
		roomStartCol=(int)pos.x;
		roomStartRow=(int)pos.y;
		playerStartCol=col;
		playerStartRow=row;
	}
}
