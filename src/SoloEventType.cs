/// <summary>
/// Twenty-five event kinds numbered 0 to 24 in order; inserting or reordering members renumbers
/// every later one.
/// </summary>
public enum SoloEventType {
	Switch,
	Block,
	Chest,
	EnemyDoor,
	FireTrap,
	FloorChange,
	Item,
	LockedDoor,
	RoomChange,
	RoomEnter,
	SpikeTrap,
	SwitchDoor,
	Timer,
	TrapSpawn,
	TrapStatue,
	WeightSwitch,
	BombWall,
	WeightSpike,
	SteamTrap,
	LaserEmit,
	Receptor,
	LightningNode,
	LightningRod,
	Sound,
	HomingShot
}
