/*
 * The music tracks by name, one for each of five settings.
 */
using UnityEngine;

public enum MusicName
{
    island_music,
    city_music,
    desert_music,
    highway_music,
    forest_music,
}
