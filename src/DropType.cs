using UnityEngine;

public enum DropType { }
