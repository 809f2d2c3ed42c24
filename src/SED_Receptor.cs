/*
 * Event data subclass adding no fields to EventData.
 */
using UnityEngine;

public class SED_Receptor : EventData
{
}
