using UnityEngine;

/// <summary>
/// The game's global mode. Play is the running state that the player, the enemies and the cape
/// wait for.
/// </summary>
public enum GameState { Play, Pause, Transit, Menu, EventMode, GameOver }
