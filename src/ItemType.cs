/*
 * Defines seven item kinds; Key is zero, so an unset ItemType reads as Key.
 */
using Cinemachine;
using UnityEngine;

public enum ItemType { Key, Heart, Bomb, Dart, Fruit, BeetleItem, ManifestorItem }
