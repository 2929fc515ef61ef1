using UnityEngine;

/// <summary>
/// One house; prices and rent are kept as strings so BigInteger values fit the save format.
/// </summary>
[System.Serializable]
public class HouseSetings
{
    public bool own;
    public int district;
    public int number;


    public string prise;
    public string priseUp;

    public string rent;

    /// <summary>
    /// Upgrades bought, from 0 with no cap; GameManager maps it through lvlHouseForNextViw to one of
    /// the five model sets in HouseSceneHolder.
    /// </summary>
    public int upgradeLVL;
    public HouseSetings(bool own,int district,int number ,string prise, string priseUp, string rent,int upgradeLVL)
    {
        this.own = own;
        this.district = district;
        this.number = number;
        this.prise = prise;
        this.priseUp = priseUp;
        this.rent = rent;
        this.upgradeLVL = upgradeLVL;
    }

}
