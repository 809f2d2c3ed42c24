/*
 * Lists four animation modes; None is zero, so it is the default value.
 */
namespace DigitalRuby.LightningBolt
{
    using UnityEngine;

    public enum LightningBoltAnimationMode
    {
        None,
        Random,
        Loop,
        PingPong
    }
}
