/*
 * Eight-way direction queries: each direction is true when either the raw D-pad axis or the stick
 * axis has the matching sign. A diagonal therefore reports two directions at once.
 */
using UnityEngine;

public static class My8Input
{
    public static bool GetRight()
    {
        if (Input.GetAxisRaw("X Dpad") > 0)
        {
            return true;
        }
        if (Input.GetAxis("X Axis") > 0)
        {
            return true;
        }
        return false;
    }
    public static bool GetLeft()
    {
        if(Input.GetAxisRaw("X Dpad") < 0)
        {
            return true;
        }
        if(Input.GetAxis("X Axis") < 0)
        {
            return true;
        }
        return false;
    }
    public static bool GetUp()
    {
        if(Input.GetAxisRaw("Y Dpad") > 0)
        {
            return true;
        }
        if(Input.GetAxis("Y Axis") > 0)
        {
            return true;
        }
        return false;
    }
    public static bool GetDown()
    {
        if(Input.GetAxisRaw("Y Dpad") < 0)
        {
            return true;
        }
        if(Input.GetAxis("Y Axis") < 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only when all four readings are exactly zero, so any nonzero stick value returned by
    /// GetAxis keeps it false.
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
