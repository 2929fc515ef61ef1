/*
 * Keeps the player's gold, a time stamp, the house table and the manager table in one singleton
 * that persists across scenes, and saves them to a binary file under
 * Application.persistentDataPath. Awake keeps the first instance and loads its data, while later
 * copies destroy themselves. LoadData uses a PlayerPrefs key only as a marker that a save exists:
 * without it the default tables are built and saved at once, and with it the file is read back
 * through BinaryFormatter, limited by GameDataBinder to the save's own types. SaveData sets the
 * marker and rewrites the file, and it also runs when the application quits.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Numerics;

public class PlayerData : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake; other scripts reach the data through this field.
    /// </summary>
    public static PlayerData instance;


    /// <summary>
    /// BigInteger has no size limit, but it is not written as is; saves turn it into a string and
    /// loads parse it back.
    /// </summary>
    public BigInteger gold = 0;
    public enum mangersEnum
    {
        plusRents,
        mainys
    }
    public string time;
    public HouseSetings[] houseSet;
    public ManagersData[] managersData;

    /// <summary>
    /// Appended straight to Application.persistentDataPath, so it must keep its leading slash.
    /// </summary>
    string savePath = "/playerDatav0_2.dat";

    #region UnityFunctions

    void Awake()
    {
        Initialize();
        if (instance == null)
        {
            // Keeps this object through scene loads so the data outlives scene changes.
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadData();

        }
        else if (instance != this)
        {
            // A second PlayerData removes itself so only one set of data exists.
            Destroy(gameObject);
        }
    }

    public void LoadData()
    {
        // Only the key's presence is checked here; SaveData writes it.
        if (!PlayerPrefs.HasKey("GoldCurrent"))
        {
            Debug.Log("dsfdsggsfggdfg");
            LoadDefault();
            
        }
        else
        {
            LoadBinaryFile();
        }
    }


    void LoadDefault()
    {
        Debug.Log("loadDefault");
        // Starting gold is 500, and debug builds add 50000, for 50500 in all.
        gold = 500;
        time = System.DateTime.UtcNow.ToLocalTime().ToString();
        if (Debug.isDebugBuild)
        {
            gold += 50000;
         }
        // Holds 27 houses, nine for each of districts 0 to 2 in district order, so house n of
        // district d sits at index d * 9 + n - 1; PredatorsManager relies on this layout. Only
        // houses 1 and 2 of district 0 start owned. Values are strings so that amounts beyond the
        // range of long survive saving; for example, house 1 of district 0 costs 10, its upgrade
        // 50 and its rent 4.
        houseSet= new HouseSetings[27] {
        new HouseSetings(true,0,1,new BigInteger(10L).ToString(),new BigInteger(50L).ToString(),(4).ToString(),0),
        new HouseSetings(true,0,2,new BigInteger(150L).ToString(),new BigInteger(500L).ToString(),(10).ToString(),0),
        new HouseSetings(false,0,3,new BigInteger(1200L).ToString(),new BigInteger(3000L).ToString(),(35).ToString(),0),
        new HouseSetings(false,0,4,new BigInteger(7500L).ToString(),new BigInteger(25000L).ToString(),(70).ToString(),0),
        new HouseSetings(false,0,5,new BigInteger(28000L).ToString(),new BigInteger(75000L).ToString(),(110).ToString(),0),
        new HouseSetings(false,0,6,new BigInteger(64000L).ToString(),new BigInteger(160000L).ToString(),(200).ToString(),0),
        new HouseSetings(false,0,7,new BigInteger(210000L).ToString(),new BigInteger(630000L).ToString(),(380).ToString(),0),
        new HouseSetings(false,0,8,new BigInteger(720000L).ToString(),new BigInteger(1700000L).ToString(),(560).ToString(),0),
        new HouseSetings(false,0,9,new BigInteger(2000000L).ToString(),new BigInteger(5000000L).ToString(),(840).ToString(),0),

        new HouseSetings(false,1,1,new BigInteger(7500000L).ToString(),new BigInteger(22500000L).ToString(),(2000).ToString(),0),
        new HouseSetings(false,1,2,new BigInteger(32000000L).ToString(),new BigInteger(96000000L).ToString(),(11000).ToString(),0),
        new HouseSetings(false,1,3,new BigInteger(146000000L).ToString(),new BigInteger(438000000L).ToString(),(42000).ToString(),0),
        new HouseSetings(false,1,4,new BigInteger(583000000L).ToString(),new BigInteger(1749000000L).ToString(),(113000).ToString(),0),
        new HouseSetings(false,1,5,new BigInteger(1400000000L).ToString(),new BigInteger(4200000000L).ToString(),(236000).ToString(),0),
        new HouseSetings(false,1,6,new BigInteger(5650000000L).ToString(),new BigInteger(16950000000L).ToString(),(570000).ToString(),0),
        new HouseSetings(false,1,7,new BigInteger(9770000000L).ToString(),new BigInteger(29310000000L).ToString(),(1400000).ToString(),0),
        new HouseSetings(false,1,8,new BigInteger(15666000000L).ToString(),new BigInteger(46998000000L).ToString(),(4200000).ToString(),0),
        new HouseSetings(false,1,9,new BigInteger(26888000000L).ToString(),new BigInteger(80664000000L).ToString(),(11000000).ToString(),0),

        new HouseSetings(false,2,1,new BigInteger(38110000000L).ToString(),new BigInteger(114330000000L).ToString(),(17800000).ToString(),0),
        new HouseSetings(false,2,2,new BigInteger(49332000000L).ToString(),new BigInteger(147996000000L).ToString(),(24600000).ToString(),0),
        new HouseSetings(false,2,3,new BigInteger(60554000000L).ToString(),new BigInteger(181662000000L).ToString(),(31400000).ToString(),0),
        new HouseSetings(false,2,4,new BigInteger(71776000000L).ToString(),new BigInteger(215328000000L).ToString(),(38200000).ToString(),0),
        new HouseSetings(false,2,5,new BigInteger(82998000000L).ToString(),new BigInteger(248994000000L).ToString(),(45000000).ToString(),0),
        new HouseSetings(false,2,6,new BigInteger(94220000000L).ToString(),new BigInteger(282660000000L).ToString(),(51800000).ToString(),0),
        new HouseSetings(false,2,7,new BigInteger(105442000000L).ToString(),new BigInteger(316326000000L).ToString(),(58600000).ToString(),0),
        new HouseSetings(false,2,8,new BigInteger(116664000000L).ToString(),new BigInteger(349992000000L).ToString(),(65400000).ToString(),0),
        new HouseSetings(false,2,9,new BigInteger(127886000000L).ToString(),new BigInteger(383658000000L).ToString(),(72200000).ToString(),0) };

        // Holds 20 managers, all unowned with district and place set to -1, and their prices rise
        // along the list from 500 to 32000000000.
        managersData = new ManagersData[20] {
        new ManagersData(false,-1,5, "Ann Kow", new BigInteger(500L).ToString(),mangersEnum.mainys,110,-1),
        new ManagersData(false,-1,0, "Charlie Plow", new BigInteger(32000L).ToString(),mangersEnum.plusRents,101,-1),
        new ManagersData(false,-1,5, "Jane Bauer", new BigInteger(364500L).ToString(),mangersEnum.mainys,115,-1),
        new ManagersData(false,-1,3, "Hayworth Cornfield", new BigInteger(2048000L).ToString(),mangersEnum.plusRents,102,-1),
        new ManagersData(false,-1,1, "Emma Wheatson", new BigInteger(7812500L).ToString(),mangersEnum.mainys,120,-1),
        new ManagersData(false,-1,3, "Poe Tato", new BigInteger(23328000L).ToString(),mangersEnum.plusRents,103,-1),
        new ManagersData(false,-1,5, "Natalie Farmer", new BigInteger(58824500L).ToString(),mangersEnum.mainys,125,-1),
        new ManagersData(false,-1,3, "B. T. Root", new BigInteger(131072000L).ToString(),mangersEnum.plusRents,104,-1),
        new ManagersData(false,-1,1, "Barb Buckwheat", new BigInteger(265720500L).ToString(),mangersEnum.mainys,130,-1),
        new ManagersData(false,-1,2, "Brad Wheat", new BigInteger(500000000L).ToString(),mangersEnum.plusRents,105,-1),
        new ManagersData(false,-1,1, "Ivy Grows", new BigInteger(885780500L).ToString(),mangersEnum.mainys,135,-1),
        new ManagersData(false,-1,2, "Harvey Easter", new BigInteger(1492992000L).ToString(),mangersEnum.plusRents,106,-1),
        new ManagersData(false,-1,6, "Pepper Red Nekk", new BigInteger(2413404500L).ToString(),mangersEnum.mainys,140,-1),
        new ManagersData(false,-1,4, "C. Ickle", new BigInteger(3764768000L).ToString(),mangersEnum.plusRents,108,-1),
        new ManagersData(false,-1,6, "Seedney Sower", new BigInteger(5695312500L).ToString(),mangersEnum.mainys,145,-1),
        new ManagersData(false,-1,4, "Cole Cabbage", new BigInteger(8388608000L).ToString(),mangersEnum.plusRents,110,-1),
        new ManagersData(false,-1,6, "Turnip Green", new BigInteger(12068784500L).ToString(),mangersEnum.mainys,150,-1),
        new ManagersData(false,-1,4, "Peter Sal", new BigInteger(17006112000L).ToString(),mangersEnum.plusRents,112,-1),
        new ManagersData(false,-1,5, "Oph Orchard", new BigInteger(23522940500L).ToString(),mangersEnum.mainys,160,-1),
        new ManagersData(false,-1,4, "Ray Rye", new BigInteger(32000000000L).ToString(),mangersEnum.plusRents,115,-1)};
        // Saving at once writes the marker and the file, so the next LoadData reads the file
        // instead of rebuilding the defaults.
        Initialize();
        SaveData();
    }

    public void SaveData()
    {
        // The stored value is only a marker, since LoadData checks the key with HasKey alone.
        PlayerPrefs.SetInt("GoldCurrent", 123);
        PlayerPrefs.Save();
        SaveToBinaryFile();
    }



    /// <summary>
    /// Also saves on quit, so changes since the last save are kept when the application closes
    /// normally.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData();
    }


#endregion



    void LoadBinaryFile()
    {
        if (File.Exists(Application.persistentDataPath + savePath))
        {
            using (var stream = File.Open(Application.persistentDataPath + savePath, FileMode.Open))
            {
                var bin = new BinaryFormatter();
                // The binder throws for any type outside its list, which stops Deserialize before
                // such a type is built.
                bin.Binder = new GameDataBinder();
                GameData data = (GameData)bin.Deserialize(stream);
                // BigInteger.Parse throws if the stored text is not a number.
                gold = BigInteger.Parse(data.gold);
                time = data.time;
                // The arrays from the file replace the tables in memory, so their lengths come
                // from the file and not from LoadDefault.
                houseSet = data.houseSet;
                managersData = data.managersData;
            }
        }
        else {
            // The marker exists but the file does not, so the current fields are written out as a
            // new file.
            Initialize();
            SaveToBinaryFile();
        }
    }

    void SaveToBinaryFile()
    {
        // File.Create truncates any existing file, so each save replaces the whole file.
        using (var stream = File.Create(Application.persistentDataPath + savePath))
        {
            var bin = new BinaryFormatter();
            // Gold is packed as a string because GameData keeps it as text.
            GameData data = new GameData
            {
                gold = gold.ToString(),
                time = time,
                houseSet = houseSet,
                managersData = managersData

            };
            bin.Serialize(stream, data);
        }
    }

    /// <summary>
    /// Runs from the component's context menu in the editor. Deleting every PlayerPrefs key removes
    /// the marker, so the next LoadData rebuilds the defaults, while the save file stays on disk.
    /// </summary>
    [ContextMenu("Clear")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
        Initialize();
    }



    void Initialize()
    {
    }

    // Only the save file's own types may be read back.
    sealed class GameDataBinder : SerializationBinder
    {
        /// <summary>
        /// Only the type name decides and assemblyName is ignored. A name ending in [] is stripped,
        /// looked up and turned back into an array type; for example, HouseSetings[] becomes
        /// HouseSetings and then a HouseSetings array.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            bool isArray = typeName.EndsWith("[]");
            string elementName = isArray ? typeName.Substring(0, typeName.Length - 2) : typeName;
            Type type = FindAllowedType(elementName);
            if (type == null)
            {
                throw new SerializationException("Unexpected type in save file: " + typeName);
            }
            return isArray ? type.MakeArrayType() : type;
        }

        static Type FindAllowedType(string name)
        {
            switch (name)
            {
                case "GameData": return typeof(GameData);
                case "HouseSetings": return typeof(HouseSetings);
                case "ManagersData": return typeof(ManagersData);
                // A nested type appears as the outer and inner names joined by +.
                case "PlayerData+mangersEnum": return typeof(mangersEnum);
                case "System.String": return typeof(string);
                case "System.Int32": return typeof(int);
                case "System.Boolean": return typeof(bool);
            }
            return null;
        }
    }
}
