/*
 * Empty class with no members, and it does not derive from EventData.
 */
using UnityEngine;

public class SED_Button
{
}
