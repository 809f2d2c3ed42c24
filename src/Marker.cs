/*
 * Plain data for a marker: grid x and y and a red flag; the constructor leaves image unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Marker
{
    public Image image;
    public int x;
    public int y;
    public bool red;

    public Marker(int X, int Y, bool isRed)
    {
        x = X;
        y = Y;
        red = isRed;
    }
}
