/*
 * A room asset built from 9 by 7 cell screen units, holding stacked tile layers, collision floors,
 * special and animated tiles, spawn data and event data. Every grid cell is addressed by (i, j),
 * with i in [0, height) and j in [0, width), and is flattened to one index i + j * height before
 * it reaches a TileLayer or CollisionLayer. Init must run before any layer or floor method,
 * because it creates the lists those methods index into. OnDestroy tears down the layer and event
 * objects the room holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Room : ScriptableObject {
	
	// SIZE VARIABLES
	public static int SizeX {
		get { return 9; }
	}	
	public static int SizeY {
		get { return 7; }
	}
	
	// SIZE PROPERTIES
	public int Width {
		get { return width; }
	}
	public int Height {
		get { return height; }
	}
	public int Layers {
		get { return tileLayers.Count; }
	}
	public int Floors {
		// Returns 0 when the list was never created, for example on a room where Init has not run.
		get { return collisionLayers!=null?collisionLayers.Count:0; }	
	}

	// SIZE VARIABLES SERIALIZED
	[SerializeField]
	private int width;
	[SerializeField]
	private int height;
	[SerializeField]
	private List<TileLayer> tileLayers;

	
	[HideInInspector]
	public GameObject textureObject;
	
	
	// SPAWN AND ENEMY VARIABLES
	public int doorsHorz;
	public int doorsVert;
	public bool visited;
	public bool openChest;
	public bool loaded;
	public IEnumerator loadRoutine;
	public Texture2D texture;
	public bool useSwitch;
	public int switchIndex;
	public bool disableDeepWater;
	
	// INDEX INTERNAL
	[SerializeField]
	private int index = -1;
	/// <summary>
	/// Write-once: the setter only takes effect while the stored index is still negative. Starting
	/// from -1, setting 5 stores 5, and a later set of 7 is ignored.
	/// </summary>
	public int RoomIndex {
		get { return index; }
		set {
			if( index < 0 ) {
				index = value;
			}
		}
	}
	
	// EVENT VARIABLES
	public List<EventData> eventDataList;
	public List<PathData> eventPathList;
	
	
	// COLLISION
	[SerializeField]
	private List<CollisionLayer> collisionLayers;
	
	public List<Rect> spawnBoxList;
	public List<EnemySpawn> enemySpawnList;
	public BossSpawn bossSpawn;

	// CUSTOM SCENES
	public List<GameObject> eventSceneList;
	public List<Vector2> eventScenePositions;
	public GameObject roomObjects;



	/// <summary>
	/// Width and Height are counts of screen units, not cells. For example, Init(2, 1) gives width
	/// 18 and height 7, so each of the 8 tile layers and the single collision layer holds 126
	/// cells.
	/// </summary>
	public void Init ( int Width, int Height ) {
		width = Width * SizeX;
		height = Height * SizeY;
		tileLayers = new List<TileLayer>();
		for( int i = 0; i < 8; ++i ) {
			TileLayer layer = ScriptableObject.CreateInstance<TileLayer>();
			layer.Init( width * height );
			tileLayers.Add( layer );
		}
		collisionLayers = new List<CollisionLayer>();
		CollisionLayer cLayer = ScriptableObject.CreateInstance<CollisionLayer>();
		cLayer.Init( width * height );
		collisionLayers.Add( cLayer );
		eventDataList = new List<EventData>();
		spawnBoxList = new List<Rect>();
		enemySpawnList = new List<EnemySpawn>();
	}
	
	void OnDestroy () {
		// The room owns these objects and destroys them with itself.
		DestroyImmediate( textureObject );
		for( int i = 0; i < tileLayers.Count; ++i ) {
			DestroyImmediate( tileLayers[i] );
		}
		for( int i = 0; i < collisionLayers.Count; ++i ) {
			DestroyImmediate( collisionLayers[i] );
		}
		for( int i = 0; i < eventDataList.Count; ++i ) {
			DestroyImmediate( eventDataList[i] );
		}
	}	

	/// <summary>
	/// Rebuilds the grid from the unit counts, since width and height are exact multiples of SizeX
	/// and SizeY. Each tile layer is then replaced by that layer's own getCopy. The copy keeps the
	/// fresh collision layer and lists from Init.
	/// </summary>
	public Room GetCopy () {
		Room copy = ScriptableObject.CreateInstance<Room>();
		copy.Init( width/SizeX, height/SizeY );
		copy.texture = texture;
		// Init always creates 8 layers, so this loop only adds layers when the source has more
		// than 8.
		while( copy.Layers < Layers ) {
			copy.AddLayer();
		}
		for( int i = 0; i < tileLayers.Count; ++i ) {
			TileLayer l = tileLayers[i].getCopy();
			copy.SetLayer( l, i );
		}
		return copy;
	}
	

	// LAYERS
	public void AddLayer () {
		TileLayer layer = ScriptableObject.CreateInstance<TileLayer>();
		layer.Init( width * height );
		tileLayers.Add( layer );
	}
	public void DeleteLayer ( int index ) {
		// Deletion is refused unless more than 4 layers remain, so a room never drops below 4 tile
		// layers this way.
		if( index < 0 || index >= Layers || Layers <= 4 ) { return; }
		tileLayers.RemoveAt( index );
	}
	public void SetLayer ( TileLayer layer, int index ) {
		if( index < 0 || index >= tileLayers.Count ) { return; }
		tileLayers[index] = layer;
	}
	public TileLayer GetTileLayer ( int layer ) {
		if( layer < 0 || layer >= tileLayers.Count ) { return null; }
		return tileLayers[layer];
	}
	public TilePos GetTile ( int i, int j, int layer ) {
		if( layer < 0 || layer >= tileLayers.Count ) { return null; }
		// Out-of-range layers give null, which the fill methods read as an empty cell.
		return tileLayers[layer].GetTile( i + j * height );
	}
	public void SetTile ( int i, int j, int row, int col, int layer ) {
		if( layer < 0 || layer >= tileLayers.Count ) { return; }
		tileLayers[layer].SetTile( row, col, i + j * height );
	}
	public void EraseTile ( int i, int j, int layer ) {
		if( layer < 0 || layer >= tileLayers.Count ) { return; }
		tileLayers[layer].SetTile( null, i + j * height );
	}
	
	// TILES
	public SpecialTileData AddSpecialTile ( float x, float y, int i, int j, int layer ) {
		SpecialTileData tile = ScriptableObject.CreateInstance<SpecialTileData>();
		tile.Init( x, y, i, j );
		TileLayer tileLayer = GetTileLayer( layer );
		tileLayer.AddSpecialTile( tile );
		return tile;
	}
	public void AddSpecialTile ( SpecialTileData tile, int layer ) {
		TileLayer tileLayer = GetTileLayer( layer );
		tileLayer.AddSpecialTile( tile );
	}
	/// <summary>
	/// Hit-tests pos against a square of side Game.tileWidth anchored at each tile's x, y and
	/// returns the first match in list order, or null. The layer must be a valid index, because
	/// GetTileLayer returns null otherwise.
	/// </summary>
	public SpecialTileData GetSpecialTile ( Vector2 pos, int layer ) {
		TileLayer tileLayer = GetTileLayer( layer );
		for( int i = 0; i < tileLayer.SpecialListCount; ++i ) {
			SpecialTileData tile = tileLayer.GetSpecialTile( i );
			if( new Rect( tile.x, tile.y, Game.tileWidth, Game.tileWidth ).Contains( pos ) ) {
				return tile;
			}
		}
		return null;
	}
	/// <summary>
	/// Same hit test as GetSpecialTile, but the matching tile is removed from its layer before it
	/// is returned.
	/// </summary>
	public SpecialTileData RemoveSpeicalTile ( Vector2 pos, int layer ) {
		TileLayer tileLayer = GetTileLayer( layer );
		for( int i = 0; i < tileLayer.SpecialListCount; ++i ) {
			SpecialTileData tile = tileLayer.GetSpecialTile( i );
			if( new Rect( tile.x, tile.y, Game.tileWidth, Game.tileWidth ).Contains( pos ) ) {
				tileLayer.RemoveSpecialTile( i );
				return tile;
			}
		}
		return null;
	}
	public Dictionary<int, Sprite> BuildSpecialTileDictionary () {
		for( int i = 0; i < Layers; ++i ) {
			TileLayer layer = GetTileLayer( i );
			for( int j = 0; j < layer.SpecialListCount; ++j ) {
				SpecialTileData data = layer.GetSpecialTile( j );
				int index = data.i + data.j * height;
			}
		}
		return null;
	}

	/// <summary>
	/// Looks the tile up by exact position. If one exists it is updated in place; otherwise a new
	/// tile is added to the layer first, and then its fields are overwritten.
	/// </summary>
	public void SetAnimatedTile ( int x, int y, int i, int j, int layer, int frameRate, int frames ) {
		AnimatedTileData tile = GetAnimatedTile ( x, y, layer );
		if( tile == null ) {
			TileLayer tileLayer = GetTileLayer( layer );
			tile = new AnimatedTileData( x, y, i, height );
			tileLayer.AddAnimatedTile( tile );
		}
		tile.i = i;
		tile.j = j;
		tile.frameRate = frameRate;
		tile.frames = frames;
	}
	public AnimatedTileData AddAnimatedTile ( float x, float y, int i, int j, int layer ) {
		AnimatedTileData tile = new AnimatedTileData( x, y, i, j, 8 );
		TileLayer tileLayer = GetTileLayer( layer );
		tileLayer.AddAnimatedTile( tile );
		return tile;
	}
	public void AddAnimatedTile ( AnimatedTileData tile, int layer ) {
		TileLayer tileLayer = GetTileLayer( layer );
		tileLayer.AddAnimatedTile( tile );
	}
	/// <summary>
	/// Matches only on exact x and y equality, returning the first hit or null.
	/// </summary>
	public AnimatedTileData GetAnimatedTile ( int x, int y, int layer ) {
		TileLayer tileLayer = GetTileLayer( layer );
		for( int i = 0; i < tileLayer.AnimatedListCount; ++i ) {
			AnimatedTileData tile = tileLayer.GetAnimatedTile( i );
			if( tile.x == x && tile.y == y ) {
				return tile;
			}
		}
		return null;
	}
	public AnimatedTileData RemoveAnimatedTile ( int x, int y, int layer ) {
		TileLayer tileLayer = GetTileLayer( layer );
		for( int i = 0; i < tileLayer.AnimatedListCount; ++i ) {
			AnimatedTileData tile = tileLayer.GetAnimatedTile( i );
			if( tile.x == x && tile.y == y ) {
				tileLayer.RemoveAnimatedTile( i );
				return tile;
			}
		}
		return null;
	}
	
	// COLLISION
	public void AddFloor () {
		CollisionLayer layer = ScriptableObject.CreateInstance<CollisionLayer>();
		layer.Init( width * height );
		collisionLayers.Add( layer );
	}
	public void DeleteFloor ( int index ) {
		// At least one floor is always kept.
		if( index < 0 || index >= collisionLayers.Count || collisionLayers.Count <= 1 ) { return; }
		collisionLayers.RemoveAt( index );
	}
	public void SetCollision ( int i, int j, int layer, int value ) {
		// No range check on layer here; an invalid floor index makes the List indexer throw.
		collisionLayers[layer].SetCollision( i + j * height, value );
	}
	public int GetCollision ( int i, int j, int layer ) {
		return collisionLayers[layer].GetCollision( i + j * height );
	}
	public CollisionLayer GetCollisionLayer ( int layer ) {
		if( layer < 0 || layer >= collisionLayers.Count ) { return null; }
		return collisionLayers[layer];
	}
	
	
	
	/// <summary>
	/// Recursive four-way flood fill. It rewrites every connected cell whose tile has the old row
	/// and col pair and stops at empty cells or different tiles. A rewritten cell no longer
	/// matches, which ends the recursion. This relies on the replacement pair differing from the
	/// old one, and recursion depth can reach width * height calls.
	/// </summary>
	public void FillTiles ( int i, int j, int oldTileY, int oldTileX, int tileY, int tileX, int layer ) {
		TilePos tile = GetTile ( i, j, layer );
		if( tile != null && tile.row == oldTileY && tile.col == oldTileX ) {
			SetTile( i, j, tileY, tileX, layer );
			if( j-1 >= 0 ) {
				FillTiles( i, j-1, oldTileY, oldTileX, tileY, tileX, layer );
			}
			// j runs along width and i along height, matching the i + j * height indexing.
			if( j+1 < width ) {
				FillTiles( i, j+1, oldTileY, oldTileX, tileY, tileX, layer );
			}
			if( i-1 >= 0 ) {
				FillTiles( i-1, j, oldTileY, oldTileX, tileY, tileX, layer );
			}
			if( i+1 < height ) {
				FillTiles( i+1, j, oldTileY, oldTileX, tileY, tileX, layer );
			}
		}
	}
	
	/// <summary>
	/// Flood fill over empty cells. It sets each connected null cell and stops at any cell GetTile
	/// reports as occupied, so a cell set here is not visited twice.
	/// </summary>
	public void FillEmptyTiles ( int i, int j, int tileY, int tileX, int layer ) {
		TilePos tile = GetTile ( i, j, layer );
		if( tile == null ) {
			SetTile( i, j, tileY, tileX, layer );
			if( j-1 >= 0 ) {
				FillEmptyTiles( i, j-1, tileY, tileX, layer );
			}
			if( j+1 < width ) {
				FillEmptyTiles( i, j+1, tileY, tileX, layer );
			}
			if( i-1 >= 0 ) {
				FillEmptyTiles( i-1, j, tileY, tileX, layer );
			}
			if( i+1 < height ) {
				FillEmptyTiles( i+1, j, tileY, tileX, layer );
			}
		}
	}
}
