/*
 * Four-way direction queries: the D-pad counts on its sign alone, while the stick counts only for
 * the axis whose magnitude dominates, so a tilted stick reports at most one direction.
 */
using UnityEngine;

public static class MyInput
{
    public static bool GetRight()
    {
        if (Input.GetAxisRaw("X Dpad") > 0)
        {
            return true;
        }
        // With X at 0.6 and Y at 0.5 this gives right but not up; with both at 0.5 neither axis
        // wins and no stick direction is reported.
        if (Input.GetAxis("X Axis") > 0)
        {
            float absY = Mathf.Abs(Input.GetAxis("Y Axis"));
            if (Input.GetAxis("X Axis") > absY)
            {
                return true;
            }
        }
        return false;
    }

    public static bool GetLeft()
    {
        if (Input.GetAxisRaw("X Dpad") < 0)
        {
            return true;
        }
        if (Input.GetAxis("X Axis") < 0)
        {
            float absY = Mathf.Abs(Input.GetAxis("Y Axis"));
            if (-Input.GetAxis("X Axis") > absY)
            {
                return true;
            }
        }
        return false;
    }

    public static bool GetUp()
    {
        // The D-pad is checked before the dominance test, so a D-pad diagonal still reports two
        // directions.
        if (Input.GetAxisRaw("Y Dpad") > 0)
        {
            return true;
        }
        if (Input.GetAxis("Y Axis") > 0)
        {
            float absX = Mathf.Abs(Input.GetAxis("X Axis"));
            if (Input.GetAxis("Y Axis") > absX)
            {
                return true;
            }
        }
        return false;
    }

    public static bool GetDown()
    {
        if (Input.GetAxisRaw("Y Dpad") < 0)
        {
            return true;
        }
        if (Input.GetAxis("Y Axis") < 0)
        {
            float absX = Mathf.Abs(Input.GetAxis("X Axis"));
            if (-Input.GetAxis("Y Axis") > absX)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the direction checks, this needs both the D-pad and stick readings at exactly zero
    /// and applies no dominance test.
    /// </summary>
    public static bool NoDirection()
    {
        if (Input.GetAxisRaw("X Dpad") == 0 && Input.GetAxis("X Axis") == 0)
        {
            if (Input.GetAxisRaw("Y Dpad") == 0 && Input.GetAxis("Y Axis") == 0)
            {
                return true;
            }
        }
        return false;
    }

}
