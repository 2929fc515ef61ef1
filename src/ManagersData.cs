/*
 * Serializable record of one hireable manager, kept in PlayerData and its save file; LoadDefault
 * creates each one unowned, with curretDistrict and curretPlace at -1.
 */
using UnityEngine;

[System.Serializable]
public class ManagersData 
{
    public bool own;
   
    public int curretDistrict;
    public int curretPlace;

    public int portret;
    public string name;
    public string prise;


    public PlayerData.mangersEnum spech;
    public int speschPlus;
    /// <summary>
    /// Parameter order differs from field order, because curretPlace comes last.
    /// </summary>
    public ManagersData(bool own,int curretDistrict, int portret, string name, string prise, PlayerData.mangersEnum spech, int speschPlus, int curretPlace)
    {
        this.own = own;
        this.curretDistrict = curretDistrict;
        this.portret = portret;
        this.name = name;
        this.prise = prise;
        this.spech = spech;
        this.speschPlus = speschPlus;
        this.curretPlace = curretPlace;
    }

}
