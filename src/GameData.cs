/*
 * Save-file snapshot of PlayerData; gold is stored as a decimal string.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    public string gold;
    public string time;
    public HouseSetings[] houseSet;
    public ManagersData[] managersData;
}
