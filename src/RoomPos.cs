/*
 * Holds the grid row and column of a room's top-left cell.
 */
using UnityEngine;

public class RoomPos{
	public int row;
	public int col;

	public RoomPos(int i, int j){
		row=i;
		col=j;
	}
}
