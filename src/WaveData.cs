/*
 * One wave's setup: enemy HP as an IxdeniaNumber, whether a boss appears, and a background index.
 */
using UnityEngine;
using TMPro;

public struct WaveData
{
    public IxdeniaNumber enemyHP;
    public bool hasBoss;
    public int backgroundIndex;
}
