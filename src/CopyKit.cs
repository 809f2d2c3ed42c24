/*
 * Holds a copied rectangle of tile selections as a grid of row and column pairs, with null marking
 * an empty cell. SetTile copies only row and col out of a TilePos into a new entry, so the grid
 * keeps no TilePos objects. The array is indexed [row, column]: Height is its first dimension and
 * Width its second.
 */
using UnityEditor;
using UnityEngine;

internal class TilePosLight
{
    public int row;
    public int col;
}

public class CopyTile
{
    private TilePosLight[,] selection;

    public CopyTile(int width, int height)
    {
        selection = new TilePosLight[height, width];
    }

    public void SetTile(int i, int j, TilePos pos)
    {
        if (pos == null)
        {
            selection[i, j] = null;
        }
        else
        {
            selection[i, j] = new TilePosLight();
            selection[i, j].row = pos.row;
            selection[i, j].col = pos.col;
        }
    }

    /// <summary>
    /// Throws on an empty cell, so check IsTileNull first.
    /// </summary>
    public int GetTileX(int i, int j)
    {
        return selection[i, j].col;
    }
    public int GetTileY(int i, int j)
    {
        return selection[i, j].row;
    }
    public bool IsTileNull(int i, int j)
    {
        if (selection[i, j] == null)
        {
            return true;
        }
        return false;
    }

    public int Width
    {
        get { return selection.GetLength(1); }
    }
    public int Height
    {
        get { return selection.GetLength(0); }
    }
}
