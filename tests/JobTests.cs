/*
 * Plays the game through scripted commands such as taps, waits, swipes, pauses and restarts, then
 * checks what the player would see: label texts, shown or enabled objects and playing sounds,
 * along with the PlayerData and GameManager state behind them. Each test starts from a fresh save
 * with 500 gold, as the first test checks, and sets PlayerData or Gold directly to reach the case
 * it needs. Waits run just past whole seconds, such as 1.1, so a per-second tick has happened
 * before the check, and NoRent is used where exact sums would otherwise drift with rent.
 */
using System;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Plugins.RewardSpin;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void FirstStartOnAFreshSave()
    {
        NoErrors();
        Assert.Equal("500", Text("Gold"));
        // Price8 reads 2000K because prices use the powers-of-a-thousand abbreviation checked in
        // RuleTests.
        Assert.Equal(new[] { "50", "500", "1200", "2000K" }, new[] { Text("Price0"), Text("Price1"), Text("Price2"), Text("Price8") });
        Assert.Equal(new[] { "4/SEC", "10/SEC", "0/SEC" }, new[] { Text("Rent0"), Text("Rent1"), Text("Rent2") });
        // 500 gold buys the second house's upgrade, priced 500.
        Assert.True(Enabled("Upgrade0") && Enabled("Upgrade1"));
        Assert.False(Enabled("Upgrade2"));
        Assert.True(Shown("Home0Model0") && !Shown("Home2Model0"));
        Assert.False(Shown("Lock") || Shown("Arrows") || Shown("RewardCanvas"));
        Assert.True(Playing("DefaultMusic"));
    }

    [Fact]
    public void RentComesEverySecondInAllThreeDistricts()
    {
        // Owning houses 9 and 18 adds one paying house in each of the other two districts.
        PlayerData.instance.houseSet[9].own = true;
        PlayerData.instance.houseSet[18].own = true;
        Run("wait 1.1");
        // One tick pays 4 + 10 from the start district's two houses, plus 2000 and 17800000 from
        // houses 9 and 18, and the total of 17802014 a second is shown as 17M.
        Assert.Equal(500 + 14 + 2000 + 17800000, Gold);
        Assert.Equal("17M/SEC", Text("PerSecond"));
        Assert.Equal(new[] { "+4", "+10" }, new[] { Text("RentLabel0"), Text("RentLabel1") });
    }

    [Fact]
    public void TappingTheMainHouseEarnsEachHousesRent()
    {
        Run("tap MainHouse");
        int earned = 0;
        // A tap pays each owned house its rent once, or twice on a random critical hit, so the
        // test reads the case from the label and checks the sum either way.
        foreach ((string label, int rent) in new[] { ("RentLabel0", 4), ("RentLabel1", 10) })
        {
            Text text = game.scene.Find(label).GetComponent<Text>();
            bool crit = text.text == "+" + 2 * rent;
            Assert.Equal("+" + (crit ? 2 * rent : rent), text.text);
            // A critical label turns yellow (1, 0.8, 0), and a plain one stays white.
            Assert.Equal(crit ? new Color(1, 0.8f, 0) : new Color(1, 1, 1), text.color);
            earned += crit ? 2 * rent : rent;
        }
        Assert.Equal(500 + earned, Gold);
        Assert.True(Shown("Coin0") && Shown("Coin1") && Shown("TapEffect0") && Playing("TapSound"));
        Assert.False(Shown("TapArrow"));
        Transform model = game.scene.Find("Home0Model0").transform;
        Assert.True(model.localScale.x > 1);
        // After 1.5 seconds the tapped model is back to scale 1 and the labels, coins and effect
        // are hidden.
        Run("wait 1.5");
        Assert.Equal(1, model.localScale.x, 4);
        Assert.False(Shown("RentLabel0") || Shown("Coin0") || Shown("TapEffect0") || Shown("TapArrow"));
        // The tap arrow comes back only after two more seconds without a tap.
        Run("wait 2");
        Assert.True(Shown("TapArrow"));
    }

    [Fact]
    public void BuyingAHouse()
    {
        Gold = 2000;
        Run("wait 1.1");
        // Gold is read after the wait because that tick also paid rent, which leaves the price of
        // 1200 as the only deduction to check.
        BigInteger before = Gold;
        Run("tap Upgrade2");
        Assert.True(PlayerData.instance.houseSet[2].own);
        Assert.Equal(before - 1200, Gold);
        Assert.Equal((before - 1200).ToString(), Text("Gold"));
        // Once bought, the third house costs 3000 to upgrade and rents 35 a second.
        Assert.Equal(new[] { "3000", "35/SEC" }, new[] { Text("Price2"), Text("Rent2") });
        Assert.True(Shown("Home2Model0") && Playing("BuySound"));
    }

    [Fact]
    public void UpgradingAHouse()
    {
        Gold = 100000;
        Run("wait 1.1", "tap Upgrade0");
        // One upgrade doubles the price from 50 to 100 and raises rent from 4 to 5, and the slider
        // shows level 1 of this stage's 10.
        Assert.Equal(new[] { "100", "5/SEC" }, new[] { Text("Price0"), Text("Rent0") });
        Slider progress = game.scene.Find("Progress0").GetComponent<Slider>();
        Assert.Equal((1, 10), ((int)progress.value, (int)progress.maxValue));
        for (int i = 1; i < 10; i++)
        {
            Run("tap Upgrade0");
        }
        // Level 10 reaches the first threshold: the next model and a new stage on the slider.
        Assert.Equal(10, PlayerData.instance.houseSet[0].upgradeLVL);
        // Doubling from 50 reaches 25600 at level nine, and the milestone's tenfold price shows as
        // 256K.
        Assert.Equal(new[] { "256K", "37/SEC" }, new[] { Text("Price0"), Text("Rent0") });
        Assert.True(Shown("Home0Model1") && !Shown("Home0Model0"));
        Assert.Equal((0, 15), ((int)progress.value, (int)progress.maxValue));
    }

    [Fact]
    public void TappingAHouseTogglesItsPanel()
    {
        // Panel0 starts shown, so the first tap hides it and the second brings it back.
        Run("tap House0");
        Assert.False(Shown("Panel0"));
        Run("tap House0");
        Assert.True(Shown("Panel0"));
    }

    [Fact]
    public void SwipingMovesBetweenDistricts()
    {
        // A downward swipe moves to district 1, putting the camera at z 270 after the move, and
        // the shared price and rent labels switch to that district's first house.
        Run("swipe down", "wait 0.6");
        Assert.Equal(1, GameManager.instance.curretDistrict);
        Assert.Equal(270, GameManager.instance.cameraHolder.transform.position.z, 2);
        Assert.Equal(new[] { "7500K", "0/SEC" }, new[] { Text("Price0"), Text("Rent0") });
        Assert.True(Shown("Lock"));
        Run("swipe up", "wait 0.6");
        Assert.Equal(0, GameManager.instance.curretDistrict);
        Assert.Equal(0, GameManager.instance.cameraHolder.transform.position.z, 2);
        Assert.Equal("50", Text("Price0"));
        Assert.False(Shown("Lock"));
    }

    [Fact]
    public void TheAdBonusDoublesIncomeForAMinute()
    {
        // The bonus becomes available after ten seconds of play.
        Run("wait 10.1");
        Assert.Equal("BONUS", Text("BonusText"));
        // The offer doubles either income or tap earnings at random, so the test records which one
        // it got.
        bool rentOffer = Text("BonusOffer").StartsWith("Double the income");
        Run("tap Bonus");
        Assert.True(Shown("BonusCanvas") && !Shown("Bonus") && !Shown("NoAd"));
        Run("tap Earn");
        NoErrors();
        Assert.True(Playing("BonusMusic") && !Playing("DefaultMusic") && Shown("Bonus"));
        // The countdown starts at 59sec right after accepting.
        Assert.Equal("59sec", Text("BonusText"));
        Assert.Equal(rentOffer ? (2, 1) : (1, 2), ((int)GameManager.instance.rentBonus, GameManager.instance.tapBonus));
        Run("wait 1.1");
        // Under the income offer a tick pays 28 instead of the usual 14.
        Assert.Equal(rentOffer ? "28/SEC" : "14/SEC", Text("PerSecond"));
        Run("wait 60");
        Assert.Equal((1, 1), ((int)GameManager.instance.rentBonus, GameManager.instance.tapBonus));
        Assert.True(Playing("DefaultMusic") && !Playing("BonusMusic") && !Shown("Bonus"));
    }

    [Fact]
    public void OfflineIncomeIsOfferedOnARestartAndOnResume()
    {
        // The save is changed while the game is stopped, so the next start sees an hour away.
        Restart(whileStopped: () =>
        {
            PlayerData.instance.time = DateTime.Now.AddHours(-1).ToString();
            PlayerData.instance.SaveData();
        });
        // Half the rent of 14 a second, for 3600 seconds.
        Assert.True(Shown("RewardCanvas"));
        Assert.Equal("25K", Text("RewardText"));
        BigInteger before = Gold;
        Run("tap Collect");
        // 25K is only the label: the exact 7 × 3600 = 25200 is paid.
        Assert.Equal(before + 25200, Gold);
        Assert.False(Shown("RewardCanvas"));
        Assert.Contains("Interstitial ad shown", log.ToString());

        // A pause and resume with an older save time offers a reward just as a restart does, and
        // 100 seconds pays 7 × 100 = 700.
        Run("pause");
        PlayerData.instance.time = DateTime.Now.AddSeconds(-100).ToString();
        PlayerData.instance.SaveData();
        Run("resume");
        Assert.Equal("700", Text("RewardText"));
        before = Gold;
        Run("tap Collect");
        Assert.Equal(before + 700, Gold);

        // Back within two seconds: nothing to collect, and no canvas.
        Run("pause");
        PlayerData.instance.time = DateTime.Now.AddSeconds(-1).ToString();
        PlayerData.instance.SaveData();
        Run("resume");
        Assert.False(Shown("RewardCanvas"));
        // A reward is paid once, however often its window is closed.
        GameManager.instance.CloseRevardCanvas();
        Assert.Equal(before + 700, Gold);
        NoErrors();
    }

    [Fact]
    public void TheGameIsSavedAcrossARestartUntilCleared()
    {
        Gold = 5000;
        Run("wait 1.1", "tap Upgrade2");
        BigInteger gold = Gold;
        // After a restart, the house and the exact gold come back from the save.
        Restart();
        Assert.True(PlayerData.instance.houseSet[2].own);
        Assert.Equal(gold, Gold);
        Assert.Equal(gold.ToString(), Text("Gold"));
        Run("clear");
        // This restart skips the quit step, and 500 gold is the fresh-save amount.
        Restart(quit: false);
        Assert.Equal(500, Gold);
        Assert.False(PlayerData.instance.houseSet[2].own);
    }

    [Fact]
    public void ManagersAreBoughtAssignedAndPaged()
    {
        // Rent is stopped so that buying manager 0 for 500 leaves exactly 0.
        NoRent();
        Run("tap ManagersShop");
        Assert.True(Shown("ManagerList") && GameManager.instance.pause);
        Assert.Equal(new[] { "500", "-10% TO MAJOR UPGRADE COST", "32000", "+1% TO INCOME", "2048 K" },
            new[] { Text("Manager0Price"), Text("Manager0Spec"), Text("Manager1Price"), Text("Manager1Spec"), Text("Manager3Price") });
        RectTransform holder = game.scene.Find("ManagerHolder").GetComponent<RectTransform>();
        Assert.True(!Shown("ListUp") && Shown("ListDown"));
        // ListDown moves the holder to y 900 and reveals ListUp, and a downward swipe moves it
        // back to 0.
        Run("tap ListDown", "wait 1.5");
        Assert.Equal(900, holder.localPosition.y, 2);
        Assert.True(Shown("ListUp"));
        Run("swipe down", "wait 1.5");
        Assert.Equal(0, holder.localPosition.y, 2);

        Run("tap Manager0");
        Assert.Equal(0, Gold);
        Assert.Equal("ACTIVATE", Text("Manager0Price"));
        Run("tap ManagerClose");
        Assert.False(Shown("ManagerList") || GameManager.instance.pause);

        // Tapping an empty slot opens the list, and picking the bought manager assigns it, closes
        // the list and sets the slot's sprite.
        Run("tap ManagerSlot0", "tap Manager0");
        Assert.False(Shown("ManagerList"));
        Assert.Equal("manager5", game.scene.Find("ManagerSlot0").GetComponent<Image>().sprite.name);
        // "-10%" makes the district's sale bonus 110: a milestone price of 1000 becomes 9000.
        Assert.Equal(110, GameManager.instance.managerSaleBonyses[0]);
        // Level 9 with a price of 1000 makes the next tap the milestone, so the manager's cut
        // shows in that price.
        PlayerData.instance.houseSet[0].upgradeLVL = 9;
        PlayerData.instance.houseSet[0].priseUp = "1000";
        Gold = 5000;
        Run("wait 1.1", "tap Upgrade0");
        Assert.Equal("9000", PlayerData.instance.houseSet[0].priseUp);
    }

    [Fact]
    public void ARaidIsStoppedByItsButtonOrTakesATenthOfTheGold()
    {
        PlayerData.instance.houseSet[3].own = true;
        // Rent is stopped so that gold changes only through the raid.
        NoRent();
        Gold = 12345;
        Run("wait 12.1");
        Assert.True(Shown("Raid0") && Shown("Predator0"));
        Run("tap Raid0");
        Assert.False(Shown("Raid0") || Shown("Predator0"));
        // The next raid comes 15 seconds later, and its predator is left to run out for up to 10
        // seconds.
        Run("wait 15");
        Assert.True(Shown("Raid0"));
        for (int i = 0; i < 100 && Shown("Predator0"); i++)
        {
            Run("wait 0.1");
        }
        Assert.False(Shown("Raid0") || Shown("Predator0"));
        // A tenth of 12345, truncated, is 1234.
        Assert.Equal(12345 - 1234, Gold);
    }

    [Fact]
    public void RaidsComeUpToThreeAtATime()
    {
        foreach (int house in new[] { 3, 5, 8 })
        {
            PlayerData.instance.houseSet[house].own = true;
        }
        bool third = false;
        // Raids are random, so the test runs up to 40 waves, each waited for up to 20 seconds,
        // until one shows a third raid and predator, and taps every raid away between waves.
        for (int wave = 0; wave < 40 && !third; wave++)
        {
            for (int i = 0; i < 40 && !Shown("Raid0"); i++)
            {
                Run("wait 0.5");
            }
            third = Shown("Raid2") && Shown("Predator2");
            foreach (string raid in new[] { "Raid0", "Raid1", "Raid2" }.Where(Shown))
            {
                Run("tap " + raid);
            }
        }
        Assert.True(third);
    }

    [Fact]
    public void TheRewardWheelPaysItsSegment()
    {
        NoRent();
        RewardItem[] rewards = RewardSpinScript.instance.spinWheelSetup.rewardsList;
        Run("tap WheelButton");
        Assert.True(Shown("WheelPanel"));

        // Giving segment 3 the only nonzero chance forces the draw.
        Array.ForEach(rewards, r => r.chance = r == rewards[3] ? 1 : 0);
        Run("tap Spin", "wait 10.5");
        Assert.True(Shown("WinPopup") && !Shown("LosePopup"));
        Assert.Equal(new[] { "Prize: 250 coins!", "250", "250" }, new[] { Text("WinTitle"), Text("WinCount"), Text("SpinMoney") });
        // 500 + 250 = 750, and this segment leaves the disc at 180 degrees.
        Assert.Equal(750, Gold);
        Assert.Equal(180, game.scene.Find("WheelDisc").transform.eulerAngles.z, 2);

        Run("tap WheelClose");
        Assert.True(Shown("WheelPanel") && !Shown("WinPopup"));
        // Segment 2 shows the lose popup, leaves gold at 750 and keeps the previous win in
        // SpinMoney.
        Array.ForEach(rewards, r => r.chance = r == rewards[2] ? 1 : 0);
        Run("tap Spin", "wait 10.5");
        Assert.True(Shown("LosePopup") && !Shown("WinPopup"));
        Assert.Equal(new[] { "250", "750" }, new[] { Text("SpinMoney"), Gold.ToString() });

        // The first close hides the popup and the second hides the panel.
        Run("tap WheelClose", "tap WheelClose");
        Assert.False(Shown("WheelPanel"));
        // A spin after a skipped ad pays nothing, shows no popup and leaves Spin enabled.
        Run("tap WheelButton", "skipad", "tap Spin", "wait 10.5");
        Assert.True(Shown("WheelPanel") && Enabled("Spin"));
        Assert.False(Shown("WinPopup") || Shown("LosePopup"));
        Assert.Equal("250", Text("SpinMoney"));
        NoErrors();
    }

    [Fact]
    public void RateUsShowsThePrompt()
    {
        Run("tap RateUs");
        Assert.Contains("Rate us prompt shown", log.ToString());
    }
}
