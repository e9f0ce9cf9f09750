/*
 * Moves the You marker along a row of evenly spaced slots to show where the current sector sits
 * within its boss cycle; Init must run before OnSectorChange.
 */
using UnityEngine;

public class Map : IxdeniaBehaviour
{
    public static Map instance;
    private GameObject you;
    private const float DISTANCE_BETWEEN_SLOTS = 14.85f;

    public void Init()
    {
        you = FindGameObject("You");
    }

    public void OnSectorChange(int sector)
    {
        int youIndex = GetYouIndex(sector);
        float youX = DISTANCE_BETWEEN_SLOTS * (youIndex - 1);
        IxdeniaUtils.SetAnchoredX(you.transform, youX);
    }

    private int GetYouIndex(int sector)
    {
        // With SECTORS_PER_BOSS at 5, sector 7 gives (6 % 5) + 1 = 2, which places You at x =
        // 14.85; sector 1 gives index 1, which places it at x = 0.
        return (sector - 1) % ModelConfiguration.data.SECTORS_PER_BOSS + 1;
    }

}
