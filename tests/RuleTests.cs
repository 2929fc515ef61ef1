/*
 * Checks single game rules directly: the gold abbreviation, the price steps around a milestone
 * upgrade, the wheel's weighted draw and reward lookup, and the save round trip. The first two run
 * inside a started game, and the others build a bare wheel setup or PlayerData components by hand.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using VALRABEX.Plugins.RewardSpin;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void GoldIsAbbreviatedByPowersOfAThousand()
    {
        GameManager gm = GameManager.instance;
        Assert.Equal("9999", gm.AbbreviationGold(9999, 4));
        Assert.Equal("10K", gm.AbbreviationGold(10000, 4));
        // Division by a thousand repeats while more than four digits remain, so 1234567 stops at
        // 1234K, while 12345678 goes to 12345 and then 12, giving 12M.
        Assert.Equal("1234K", gm.AbbreviationGold(1234567, 4));
        Assert.Equal("12M", gm.AbbreviationGold(12345678, 4));
        Assert.Equal("10D", gm.AbbreviationGold(BigInteger.Pow(10, 40), 4));
        // Past the last suffix the last one repeats and the count starts again.
        Assert.Equal("10DK", gm.AbbreviationGold(BigInteger.Pow(10, 43), 4));
        Assert.Equal("10DDK", gm.AbbreviationGold(BigInteger.Pow(10, 82), 4));
    }

    [Fact]
    public void EveryTenthUpgradeIsAMilestone()
    {
        HouseSetings house = PlayerData.instance.houseSet[0];
        house.upgradeLVL = 8;
        house.priseUp = "512";
        Gold = 1000000;
        Run("wait 1.1");
        // Doubling, then the level that reaches ten costs ten times (dropping the last digits),
        // then the level after it costs a fifth.
        string[] prices = new string[3];
        for (int i = 0; i < 3; i++)
        {
            Run("tap Upgrade0");
            prices[i] = house.priseUp;
        }
        // 512 doubles to 1024, the milestone's tenfold 10240 keeps 10200, and a fifth of that is
        // 2040.
        Assert.Equal(new[] { "1024", "10200", "2040" }, prices);
        Assert.Equal(11, house.upgradeLVL);
    }
}

public class SpinWheelSetupTests
{
    static SpinWheelSetup Setup(bool useChances, params int[] chances)
    {
        return new SpinWheelSetup
        {
            useChances = useChances,
            rewardsList = chances.Select((chance, i) => new RewardItem { count = i * 10, chance = chance }).ToArray(),
        };
    }

    [Fact]
    public void OnlySegmentsWithAChanceAreDrawn()
    {
        SpinWheelSetup setup = Setup(true, 0, 5, 0, 2);
        // Over 500 draws, segments with chance 0 never appear.
        int[] drawn = Enumerable.Range(0, 500).Select(_ => setup.GetRandItem()).Distinct().OrderBy(i => i).ToArray();
        Assert.Equal(new[] { 1, 3 }, drawn);
        Assert.Equal(0, Setup(true, 0, 0).GetRandItem());
        setup.useChances = false;
        Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, 500).Select(_ => setup.GetRandItem()).Distinct().OrderBy(i => i).ToArray());
        // Below the range gives the first count, 0, and past the end gives the last, 30.
        Assert.Equal(0, setup.GetReward(-1));
        Assert.Equal(30, setup.GetReward(4));
    }
}

public class SaveTests : EngineTest
{
    [Fact]
    public void PlayerDataReadsItsSaveBack()
    {
        PlayerData data = new GameObject("PlayerData").AddComponent<PlayerData>();
        data.gold = 123456;
        data.houseSet[4].own = true;
        data.houseSet[4].upgradeLVL = 7;
        data.managersData[2].curretDistrict = 1;
        data.SaveData();
        UnityEngine.Object.Destroy(data.gameObject);
        // Destroying the component clears the instance, so the next AddComponent loads from the
        // save.
        Assert.True(PlayerData.instance == null);

        PlayerData loaded = new GameObject("PlayerData").AddComponent<PlayerData>();
        Assert.Same(loaded, PlayerData.instance);
        Assert.Equal(123456, loaded.gold);
        Assert.True(loaded.houseSet[4].own);
        Assert.Equal(7, loaded.houseSet[4].upgradeLVL);
        Assert.Equal(1, loaded.managersData[2].curretDistrict);
        Assert.Equal(PlayerData.mangersEnum.mainys, loaded.managersData[2].spech);
        Assert.True(PlayerPrefs.HasKey("GoldCurrent"));
        NoErrors();
    }

    [Fact]
    public void ASaveHoldingAnotherTypeIsRefused()
    {
        // With GoldCurrent set, the loader reads the file, and here it finds a List<int>, logs an
        // error and leaves gold at 0.
        PlayerPrefs.SetInt("GoldCurrent", 1);
        using (FileStream stream = File.Create(Application.persistentDataPath + "/playerDatav0_2.dat"))
        {
            new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<int> { 1 });
        }
        PlayerData data = new GameObject("PlayerData").AddComponent<PlayerData>();
        Assert.Contains("Unexpected type in save file", errors.ToString());
        Assert.Equal(0, data.gold);
    }
}
