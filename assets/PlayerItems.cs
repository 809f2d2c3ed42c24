using UnityEngine;

public static class PlayerItems
{
    public static void Attach(PlayerControl player)
    {
    }
}
