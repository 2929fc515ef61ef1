/*
 * Runs an idle house-rental game across three districts of nine houses each, kept back to back in
 * PlayerData.instance.houseSet so that district d uses indices d*9 through d*9+8 and screen slot x
 * maps to d*9+x. Update pays rent for every district about once a second, offers a timed bonus
 * every ten seconds, mirrors rewarded-ad availability and turns vertical swipes into district
 * moves. Tapping the main home pays extra rent. Purchases and upgrades change the saved price and
 * rent strings and then refresh the slot UI. Offline income is computed from the saved time at
 * Start and on resume, and is credited when the reward canvas closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Numerics;
using UnityEngine.SceneManagement;
using Vector3 = UnityEngine.Vector3;



public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and read by ManagerCanvas in its Start to reach this manager.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Scales the 27-unit step that each Move frame takes; at 1, a district move covers 270 units.
    /// </summary>
    private float camSpeed = 1;
    public GameObject CameraGO;
    public TextManager textManager;
    public CarManager carManager;
    public PredatorsManager predatorManager;
    public MusicManager musicManager;
    public TapEffectManager tapEffectManagerScript;
    /// <summary>
    /// Indexed by global house id, the same index as houseSet, so Rent and SetUpHouseViwLvl can
    /// address a house directly.
    /// </summary>
    public HouseSceneHolder[] homesGO;
    /// <summary>
    /// One main home per district, indexed by curretDistrict; MainHomeButton plays its scale effect
    /// on each tap.
    /// </summary>
    public HouseSceneHolder[] ownHouse;
    /// <summary>
    /// Four ascending upgrade levels at which a house reaches views 1 to 4; SetUpHouseViwLvl and
    /// HomeProgerssScroll both read indices 0 to 3.
    /// </summary>
    public int[] lvlHouseForNextViw;

    public GameObject cameraHolder;

    /// <summary>
    /// Index of the district on screen, kept between 0 and maxDistrict by moveDistrict; every slot
    /// loop offsets by curretDistrict * 9.
    /// </summary>
    public int curretDistrict=0;
    public int maxDistrict=2;

    /// <summary>
    /// How many times MainHomeButton calls Rent per tap; ActiveBonus sets it to 2 and BonusCarutine
    /// restores 1.
    /// </summary>
    public int tapBonus = 1;
    /// <summary>
    /// Final multiplier on rent, applied after the manager percent; it is 2 during the rent bonus.
    /// </summary>
    public BigInteger rentBonus = 1;

    /// <summary>
    /// Per-district percentages with 100 as the base, indexed by district; Awake and
    /// SetManagerBonuses replace these initial values before use. Rent is multiplied by the rent
    /// entry and divided by 100, while a larger sale entry lowers the price set at each tenth
    /// upgrade.
    /// </summary>
    public BigInteger[] managerRentBonyses = { 10, 10, 10 };
    public BigInteger[] managerSaleBonyses = { 10, 10, 10 };

 

    /// <summary>
    /// The slot UI arrays below are indexed by screen slot 0 to 8, not by global house id.
    /// </summary>
    public GameObject[] homesButton;
    public Text[] homesButtonPriseText;
    public Text[] homesButtonRentText;

    public Button[] upgradesButton;
    public Scrollbar[] homesScrolbars;
    public Slider[] homesSliderProgerss;

    public Text PlayerGoldText;

    public GameObject HomesButtonsCanvas;

    public GameObject BonusButton;
    public GameObject BonusCanvas;

    public Text bonusCanvasText;
    public Sprite[] managersSprines;

    /// <summary>
    /// After n+1 divisions by 1000 the suffix used is prefikses[n]; counts past the end wrap as
    /// shown in SetRents and AbbreviationGold.
    /// </summary>
    private char[] prefikses = {  'K', 'M', 'B', 'T', 'q', 'Q', 's', 'S', 'O', 'N', 'd', 'U', 'D' };

    /// <summary>
    /// Gold paid by Rent since the last one-second tick, taps included; Update shows it as the
    /// per-second rate and then clears it.
    /// </summary>
    private BigInteger secAgoGold=0;
    public Text PlayerPerSecGoldText;

 

    /// <summary>
    /// Bonus type last chosen by GiveBonus and applied by ActiveBonus; before any offer it holds
    /// the enum default, tap_x2.
    /// </summary>
    Bonus bonus;

    public Button earnButton;
    public GameObject earnOfftext;
    public Text bonusText;

    /// <summary>
    /// True while Move runs, so moveDistrict ignores further requests.
    /// </summary>
    private bool moveNow;

    public GameObject ToHomeTapArow;
    /// <summary>
    /// Seconds since the last main-home tap; after 3 seconds Update shows ToHomeTapArow unless the
    /// district is locked.
    /// </summary>
    private float tapTimer;
    public Text reverdText;

    public GameObject revardCanvas;

    private enum Bonus
    {
        tap_x2,
        rent_x2,
    }

    public void RateUs()
    {
        AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
    }

    /// <summary>
    /// Clearing listeners first keeps a re-enable from adding EarnButton twice. The completion
    /// event is unsubscribed in OnDisable so a disabled manager is not called.
    /// </summary>
    private void OnEnable()
    {
        earnButton.onClick.RemoveAllListeners();
        earnButton.onClick.AddListener(EarnButton);
        GMHZ_Show.IncentivizedComplited += ActiveBonus;
    }

    private void OnDisable()
    {
        GMHZ_Show.IncentivizedComplited -= ActiveBonus;
    }

    /// <summary>
    /// Only requests the ad; the bonus is granted later, when GMHZ_Show raises
    /// IncentivizedComplited and ActiveBonus runs.
    /// </summary>
    public void EarnButton()
    {
        GMHZ_Show.Instance.ShowIncentivized();
    }

    /// <summary>
    /// bonusGive stops a second completion from starting an overlapping timer. Whichever bonus was
    /// chosen last is doubled for 60 seconds, and the bonus button stays visible as a countdown.
    /// </summary>
    public void ActiveBonus()
    {
        if (!bonusGive)
        {
            bonusGive = true;
            musicManager.SetUpMusic(true);
            BonusButton.SetActive(true);
            if (bonus == Bonus.rent_x2)
            {
                rentBonus = 2;
                StartCoroutine(BonusCarutine(60));
            }
            else
            {
                tapBonus = 2;
                StartCoroutine(BonusCarutine(60));
            }
        }
    }

    /// <summary>
    /// Counts down once per second, so with 60 the text reads 59sec first and the loop lasts about
    /// 60 seconds. At the end it resets both multipliers, whichever was active. It also clears
    /// bonusGive so Update resumes its offer timer, and switches back to default music.
    /// </summary>
    IEnumerator BonusCarutine(int time)
    {
        int timer = time;

        while (timer>0)
        {
            timer--;
            bonusText.text = (timer).ToString()+"sec";
            yield return new WaitForSeconds(1);
        }
        rentBonus = 1;
        tapBonus = 1;
        bonusGive = false;
        musicManager.SetUpMusic(false);
        BonusButton.SetActive(false);
    }

    /// <summary>
    /// Picks rent_x2 when the float exceeds 5, about half the time, and tap_x2 otherwise. Update
    /// calls this every ten seconds while no bonus runs, so an ignored offer is replaced by a fresh
    /// pick.
    /// </summary>
    private void GiveBonus()
    {
        if (Random.Range(0f, 10f) > 5)
        {
            bonus = Bonus.rent_x2;
            bonusCanvasText.text = "Double the income for 60 seconds";
        }
        else
        {
            bonus = Bonus.tap_x2;
            bonusCanvasText.text = "Each tap brings 2 times more income for 60 seconds";
        }
        BonusButton.SetActive(true);
        bonusText.text = "BONUS";
    }

    /// <summary>
    /// While a bonus runs, the button only shows the countdown and clicks are ignored; otherwise it
    /// opens the offer canvas and hides itself.
    /// </summary>
    public void ClikBonusButton()
    {
        if (!bonusGive)
        {
            BonusCanvas.SetActive(true);
            BonusButton.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the detail panel of one screen slot.
    /// </summary>
    public void HomeButton(int homeID)
    {
        if (homesButton[homeID].activeInHierarchy)
        {
            homesButton[homeID].SetActive(false);
        }
        else
        {
            homesButton[homeID].SetActive(true);
        }
    }

    /// <summary>
    /// id arrives as a screen slot 0 to 8 and is turned into the global house id. An owned house
    /// pays its upgrade price and gains a level; an unowned one pays its purchase price and becomes
    /// owned at its current level. Nothing changes when gold is short. Prices and rents are stored
    /// as decimal strings and parsed on each use.
    /// </summary>
    public void UpgradeButton(int id)
    {
        int startId = curretDistrict * 9;
        id = id + startId;

        if (PlayerData.instance.houseSet[id].own)
        {
            if (PlayerData.instance.gold >= BigInteger.Parse(PlayerData.instance.houseSet[id].priseUp))
            {
                 PlayerData.instance.gold = PlayerData.instance.gold-BigInteger.Parse(PlayerData.instance.houseSet[id].priseUp);
                // The new upgrade price depends on the level before the increment. A nonzero
                // multiple of 10 divides it by 5, a level just below a multiple of 10 scales it
                // for the next major upgrade, and any other level doubles it.
                if (PlayerData.instance.houseSet[id].upgradeLVL % 10 == 0 && PlayerData.instance.houseSet[id].upgradeLVL != 0)
                {
                    // For example, at level 10 a price of 10,000 becomes 2,000.
                    PlayerData.instance.houseSet[id].priseUp = (BigInteger.Parse(PlayerData.instance.houseSet[id].priseUp) / 5).ToString();
                }
                else if ((PlayerData.instance.houseSet[id].upgradeLVL + 1) % 10 == 0 )
                {
                    // Evaluated left to right as ((price * 10) / sale) * 100. At the base of 100,
                    // a price of 1,234 gives 12,340 / 100 = 123, then 12,300. With a sale value of
                    // 120 it gives 102, then 10,200, so a higher sale bonus lowers the cost.
                    PlayerData.instance.houseSet[id].priseUp = (BigInteger.Parse(PlayerData.instance.houseSet[id].priseUp) *10/ managerSaleBonyses[curretDistrict]*100).ToString();
                }
                else
                {
                    PlayerData.instance.houseSet[id].priseUp = (BigInteger.Parse(PlayerData.instance.houseSet[id].priseUp) *2).ToString();
                }
                // Rent grows by 30 percent with truncation, so 10 becomes 13 and then 16.
                PlayerData.instance.houseSet[id].rent =  (BigInteger.Parse(PlayerData.instance.houseSet[id].rent)*13 / 10).ToString();
                PlayerData.instance.houseSet[id].upgradeLVL++;
                // Saved before the UI refresh so the new level, price, rent and gold persist
                // together.
                PlayerData.instance.SaveData();
                UpdatePlayerGoldText();
                SetPrises();
                SetRents();
                // Takes the global id, unlike the slot id the caller passed in.
                SetUpHouseViwLvl(id);
                musicManager.PlayBuyMusic();
                SetUpProgressScrollHomes();
            }
        }
        else
        {
            if (PlayerData.instance.gold >= BigInteger.Parse(PlayerData.instance.houseSet[id].prise))
            {
                PlayerData.instance.gold = PlayerData.instance.gold - (BigInteger.Parse(PlayerData.instance.houseSet[id].prise));

                PlayerData.instance.houseSet[id].own = true;
                PlayerData.instance.SaveData();
                UpdatePlayerGoldText();
                SetPrises();
                SetRents();
                SetUpHouseViwLvl(id);
                musicManager.PlayBuyMusic();
                SetUpProgressScrollHomes();
            }
        }
        // The hint arrows stay on only while neither of the first two houses of district 0 is
        // owned, whatever district is on screen.
        if (!PlayerData.instance.houseSet[0].own && !PlayerData.instance.houseSet[1].own)
        {
            ArowsGO.SetActive(true);
        }
        else
        {
            ArowsGO.SetActive(false);
        }
    }


    /// <summary>
    /// Also refreshes the slot prices, since button availability depends on gold; Rent calls this
    /// on every tick.
    /// </summary>
    private void UpdatePlayerGoldText()
    {
        PlayerGoldText.text =AbbreviationGold(PlayerData.instance.gold,4);
        SetPrises();
    }

    /// <summary>
    /// For each slot, shows the upgrade price of an owned house or the purchase price of an unowned
    /// one, and enables its button by the same comparison UpgradeButton uses. It ends with SetLock
    /// so the lock image follows ownership.
    /// </summary>
    private void SetPrises()
    {
        int startId = curretDistrict * 9;

        for (int x = 0; x < 9; x++)
        {
            if (PlayerData.instance.houseSet[x + startId].own)
            {
                // Enabled when the gold covers the price, as UpgradeButton accepts it.
                if (BigInteger.Parse(PlayerData.instance.houseSet[x + startId].priseUp) <=PlayerData.instance.gold)
                {
                    upgradesButton[x].interactable = true;
                }
                else
                {
                    upgradesButton[x].interactable = false;
                }

                homesButtonPriseText[x].text = AbbreviationGold(BigInteger.Parse(PlayerData.instance.houseSet[x + startId].priseUp),4);
            }
            else
            {
                // Same gold test, this time against the purchase price.
                if (BigInteger.Parse(PlayerData.instance.houseSet[x + startId].prise) <= PlayerData.instance.gold)
                {
                    upgradesButton[x].interactable = true;
                }
                else
                {
                    upgradesButton[x].interactable = false;
                }
                homesButtonPriseText[x].text = AbbreviationGold(BigInteger.Parse(PlayerData.instance.houseSet[x + startId].prise), 4);
            }
        }

        SetLock();
    }

    /// <summary>
    /// Shows each owned house's rent after the district's manager percent and rentBonus, computed
    /// per house rather than summed. For example, rent 2,000 at 110 percent is 2,200, which is
    /// divided once by 1000 to 2 with suffix index 0, giving "2 K/SEC". Values under 1000 show in
    /// full.
    /// </summary>
    private void SetRents()
    {
        int startId = curretDistrict * 9;
        for (int x = 0; x < 9; x++)
        {

            
            if (PlayerData.instance.houseSet[x + startId].own)
            {
                
                if (BigInteger.Parse(PlayerData.instance.houseSet[x + startId].rent) * managerRentBonyses[curretDistrict]/100* rentBonus >= 1000)
                {
                   
                    BigInteger shownRent = BigInteger.Parse(PlayerData.instance.houseSet[x + startId].rent) * managerRentBonyses[curretDistrict]/100* rentBonus;
                    int prefiksNumber = -1;
                    while (shownRent >= 1000)
                    {
                        shownRent /= 1000;
                        prefiksNumber++;
                    }
                   
                    string rentToText = shownRent + " ";
                    // An index past the last suffix appends the last suffix and subtracts the
                    // array length; for example, 14 appends it once and then uses index 1.
                    while (prefiksNumber > prefikses.Length - 1)
                    {
                        rentToText += prefikses[prefikses.Length - 1];
                        prefiksNumber = prefiksNumber - prefikses.Length;
                    }
                    rentToText += prefikses[prefiksNumber];
                   
                    homesButtonRentText[x].text = rentToText+ "/SEC";
                }
                else
                {

                    homesButtonRentText[x].text = ((BigInteger.Parse(PlayerData.instance.houseSet[x + startId].rent)* managerRentBonyses[curretDistrict] / 100 * rentBonus)).ToString()+ "/SEC";
                }
            }
            else
            {
                
                // Unowned houses earn nothing.
                homesButtonRentText[x].text = "0/SEC";
            }
        }
    }

    /// <summary>
    /// Sets the view of every house in all districts, not just the one on screen; houseSet must
    /// have at least homesGO.Length entries.
    /// </summary>
    private void SetUpAllHousesLvL()
    {
        for (int x = 0; x < homesGO.Length; x++)
        {
            SetUpHouseViwLvl(x);
        }
    }

    /// <summary>
    /// Owned slots show progress within their current view band; unowned slots are reset to empty.
    /// </summary>
    private void SetUpProgressScrollHomes()
    {
    
        int startId = curretDistrict * 9;
        for (int x = 0; x < 9; x++)
        {
            if (PlayerData.instance.houseSet[x+startId].own)
            {
                
                HomeProgerssScroll(x + startId, x);
            }
            else
            {
                
                homesSliderProgerss[x].value = 0;
            }
        }
    }

    /// <summary>
    /// Fills the slot's slider with progress between the two thresholds that bracket the level. For
    /// example, with thresholds 10, 25, 50 and 100, a level of 30 gives a max of 25 and a value of
    /// 5. At or above the last threshold, the slider shows full as 1 of 1.
    /// </summary>
    private void HomeProgerssScroll(int houseId, int scrollbarId)
    {
        int lvl = PlayerData.instance.houseSet[houseId].upgradeLVL;
        int maxscorll=0;
        int value=0;

        if (lvl>= lvlHouseForNextViw[3])
        {
            maxscorll = 1;
            value = 1;
        }
        else if (lvl >= lvlHouseForNextViw[2])
        {
            maxscorll = lvlHouseForNextViw[3] - lvlHouseForNextViw[2];
            value = lvl - lvlHouseForNextViw[2];
        }
        else if (lvl >= lvlHouseForNextViw[1])
        {
            maxscorll = lvlHouseForNextViw[2] - lvlHouseForNextViw[1];
            value = lvl - lvlHouseForNextViw[1];
        }
        else if (lvl >= lvlHouseForNextViw[0])
        {
            maxscorll = lvlHouseForNextViw[1] - lvlHouseForNextViw[0];
            value = lvl - lvlHouseForNextViw[0];
        }
        else
        {
            maxscorll = lvlHouseForNextViw[0];
            value = lvl;
        }

        homesSliderProgerss[scrollbarId].maxValue = maxscorll;
        homesSliderProgerss[scrollbarId].value = value;
    }

    /// <summary>
    /// Maps the level to view 0 to 4 using the same thresholds as HomeProgerssScroll, and passes
    /// ownership along to the house holder.
    /// </summary>
    private void SetUpHouseViwLvl(int houseId)
    {

        int lvl = PlayerData.instance.houseSet[houseId].upgradeLVL;
        int viw = 0;

        if (lvl >= lvlHouseForNextViw[3])
        {
            viw = 4;
        }
        else if (lvl >= lvlHouseForNextViw[2])
        {
            viw = 3;
        }
        else if(lvl >= lvlHouseForNextViw[1])
        {
            viw = 2;
        }
        else if (lvl>= lvlHouseForNextViw[0])
        {
            viw = 1;
        }
        else
        {
            viw = 0;
        }

        homesGO[houseId].SetUpLvL(viw, PlayerData.instance.houseSet[houseId].own);
    }



    /// <summary>
    /// Sums the stored rent of owned houses in one district, then applies the district's manager
    /// percent and rentBonus once to the total and credits it. Only the district on screen shows
    /// floating text. On a tap, each owned house counts twice when the integer roll lands on 91 to
    /// 99, 9 chances in 100. Because the percent is applied to the sum, the gold paid can differ
    /// from the shown per-house values: two houses of rent 5 at 110 percent show 5 each but pay 11.
    /// </summary>
    private void Rent(int district, bool tap)
    {
        int startId = district * 9;
        BigInteger rent = 0;
        
        for (int x = startId; x < startId + 9; x++)
        {
            if (PlayerData.instance.houseSet[x].own)
            {
                rent = rent + BigInteger.Parse(PlayerData.instance.houseSet[x].rent);

                if (district==curretDistrict)
                {
                    if (tap)
                    {
                        if (Random.Range(0, 100) > 90)
                        {
                            rent = rent + BigInteger.Parse(PlayerData.instance.houseSet[x].rent);
                            // The shown amount doubles the rent to match the house being counted
                            // twice.
                            textManager.ShowRentText(homesGO[x].gameObject.transform.position, AbbreviationGold(BigInteger.Parse(PlayerData.instance.houseSet[x].rent)*2* managerRentBonyses[district]/100* rentBonus,4), true);
                            textManager.ShowRentGoldSprite(homesGO[x].gameObject.transform.position, x - startId);
                            homesGO[x].ScaleForm(true);
                        }
                        else
                        {
                            homesGO[x].ScaleForm(false);
                            textManager.ShowRentText(homesGO[x].gameObject.transform.position, AbbreviationGold(BigInteger.Parse(PlayerData.instance.houseSet[x].rent) * managerRentBonyses[district] / 100 * rentBonus, 4));
                            textManager.ShowRentGoldSprite(homesGO[x].gameObject.transform.position, x - startId);
                        }
                        
                    }
                    else
                    {
                        textManager.ShowRentText(homesGO[x].gameObject.transform.position, AbbreviationGold(BigInteger.Parse(PlayerData.instance.houseSet[x].rent) * managerRentBonyses[district] / 100 * rentBonus,4));
                    }
                   
                }
            }
        }


        // Gold is not saved here; it persists at the next SaveData, such as a purchase, pause or
        // quit.
        PlayerData.instance.gold =PlayerData.instance.gold+ rent * managerRentBonyses[district] / 100 * rentBonus;
        secAgoGold +=  rent * managerRentBonyses[district] / 100 * rentBonus;
        UpdatePlayerGoldText();
    }

    /// <summary>
    /// The district index changes right away, but the slot UI is refreshed only when Move ends,
    /// through SetUPDistrict. StartCoroutine runs Move up to its first wait, so moveNow is already
    /// set and the canvas hidden before the index changes.
    /// </summary>
    public void moveDistrict(bool up)
    {
        if (!moveNow)
        {
            if (up)
            {
                if (curretDistrict < maxDistrict)
                {
                    moveNow = true;
                    StartCoroutine(Move(up));
                    curretDistrict++;
                }
            }
            else
            {
                if (curretDistrict > 0)
                {
                    moveNow = true;
                    StartCoroutine(Move(up));
                    curretDistrict--;
                }
            }
        }
    }

    /// <summary>
    /// Ten steps of 0.05 seconds each push the camera holder 27 * camSpeed along its forward axis,
    /// 270 units per district at speed 1. The slot canvas stays hidden meanwhile.
    /// </summary>
    private IEnumerator Move(bool up)
    {
        moveNow = true;

        HomesButtonsCanvas.SetActive(false);

        int step = 0;
            while(step<10)
        {
            yield return new WaitForSeconds(0.05f);
            step++;
            if (up)
            {

                cameraHolder.transform.position += (cameraHolder.transform.forward * camSpeed * 27);
            }
            else
            {

                cameraHolder.transform.position += (cameraHolder.transform.forward * camSpeed * -27);
            }
        }
        HomesButtonsCanvas.SetActive(true);
        moveNow = false;
        SetUPDistrict();
    }

    /// <summary>
    /// Refreshes everything that depends on curretDistrict after a move.
    /// </summary>
    private void SetUPDistrict()
    {
        SetPrises();
        SetRents();
        SetManagerBonuses();
        SetMangersAvatars();
        SetLock();
        SetUpProgressScrollHomes();
    }

    /// <summary>
    /// Starts the manager percents at 100 and computes them from PlayerData.instance, which must
    /// exist by then; Start computes them again after LoadData.
    /// </summary>
    void Awake()
    {
        instance = this;
        managerRentBonyses = new BigInteger[]  { 100, 100, 100 };
        managerSaleBonyses = new BigInteger[]  { 100, 100,100 };
        SetManagerBonuses();
        SetMangersAvatars();
    }

    /// <summary>
    /// True while the district on screen has no owned house; it shows lockImage and keeps the tap
    /// arrow hidden.
    /// </summary>
    private bool lockDictrict = false;
    public GameObject lockImage;

    private void SetLock()
    {
        bool isOpen = false;
        int startId = 9 * curretDistrict;
        for (int x = 0; x < 9; x++)
        {
            if (PlayerData.instance.houseSet[x + startId].own)
            {
                isOpen = true;
            }
        }

        if (isOpen)
        {
            lockDictrict = false;
            lockImage.SetActive(false);
            
        }
        else
        {
            lockDictrict = true;
            lockImage.SetActive(true);
         
        }
    }
    public GameObject ArowsGO;

    /// <summary>
    /// LoadData must run first, since every refresh after it reads the loaded houses, managers and
    /// time.
    /// </summary>
    void Start()
    {

        #region PlayerSet
        PlayerData.instance.LoadData();
        musicManager.SetUpMusic(false);
        UpdatePlayerGoldText();
        SetPrises();
        SetRents();
        SetManagerBonuses();
        SetMangersAvatars();
        if (!PlayerData.instance.houseSet[0].own && !PlayerData.instance.houseSet[1].own)
        {
            ArowsGO.SetActive(true);
        }
        else
        {
            ArowsGO.SetActive(false);
        }

        #endregion

        SetUpAllHousesLvL();

        SetUpProgressScrollHomes();

        // Offline time is measured in local time against the saved string; an unparsable saved time
        // throws here.
        GiveRevard((int)(System.DateTime.UtcNow.ToLocalTime() - System.DateTime.Parse(PlayerData.instance.time)).TotalSeconds);
    }

    /// <summary>
    /// Rebuilds both arrays from scratch on each call, so moving or removing a manager never counts
    /// it twice. For example, two rent managers in district 1 with speschPlus 15 and 120 give 100 +
    /// 15 + 20 = 135, so that district pays 135 percent.
    /// </summary>
    public void SetManagerBonuses()
    {
        managerRentBonyses = new BigInteger[] { 100, 100, 100 };
        managerSaleBonyses = new BigInteger[] { 100, 100, 100 };
        for(int x=0; x < PlayerData.instance.managersData.Length; x++)
        {
            // Managers with a negative district are unassigned and give no bonus; the percent in
            // speschPlus (its part below 100, as ManagerCanvas shows it) adds to the district's 100
            // base.
            if(PlayerData.instance.managersData[x].curretDistrict >= 0)
            {
                if (PlayerData.instance.managersData[x].spech == PlayerData.mangersEnum.plusRents)
                {
                    managerRentBonyses[PlayerData.instance.managersData[x].curretDistrict] = managerRentBonyses[PlayerData.instance.managersData[x].curretDistrict] + PlayerData.instance.managersData[x].speschPlus % 100;
                }
                else
                {
                    managerSaleBonyses[PlayerData.instance.managersData[x].curretDistrict] = managerSaleBonyses[PlayerData.instance.managersData[x].curretDistrict] + PlayerData.instance.managersData[x].speschPlus % 100;
                }
               
            }
        }
    }

    public Image[] managersAvatars;
    public Sprite emtiSprite;
    /// <summary>
    /// Each district has three seats. A manager whose district is the one on screen and whose seat
    /// index is 0 to 2 fills that seat with its portrait. Any seat left unfilled gets emtiSprite,
    /// so a previous district's portrait does not remain.
    /// </summary>
    public void SetMangersAvatars()
    {
        bool[] emtiImage = new bool[3] {true, true, true };
        for (int x = 0; x < PlayerData.instance.managersData.Length; x++)
        {
       
            if(PlayerData.instance.managersData[x].curretDistrict== curretDistrict)
            {
                if (PlayerData.instance.managersData[x].curretPlace >= 0)
                {
                    managersAvatars[PlayerData.instance.managersData[x].curretPlace].sprite = managersSprines[PlayerData.instance.managersData[x].portret];
                    emtiImage[PlayerData.instance.managersData[x].curretPlace] = false;
                }
                
            }
        }

        for (int x = 0; x < emtiImage.Length; x++)
        {

            if (emtiImage[x])
            {
                managersAvatars[x].sprite = emtiSprite;
            }
        }
    }

    /// <summary>
    /// Seconds toward the next rent tick, reset to 0 once it passes 1; it also sets the fill of
    /// each owned slot's bar.
    /// </summary>
    float secTimer = 0;
    /// <summary>
    /// Seconds toward the next bonus offer, counted only while no bonus runs.
    /// </summary>
    float bonusTimer = 0;
    private Vector3 startTouchPosition;
    /// <summary>
    /// Set through Pause; while true, Update skips tap effects and swipe handling, but rent still
    /// accrues.
    /// </summary>
    public bool pause = false;
    /// <summary>
    /// True from ActiveBonus until BonusCarutine ends.
    /// </summary>
    public bool bonusGive = false;

    public void Pause(bool paused)
    {
        pause = paused;
    }

    /// <summary>
    /// Shows what the last tick window paid, so taps raise the shown rate.
    /// </summary>
    private void SetPerSecGold()
    {
        PlayerPerSecGoldText.text = AbbreviationGold(secAgoGold,4) + "/SEC";
    }

    /// <summary>
    /// Bar size follows secTimer, rising from 0 to about 1 over each second for owned houses;
    /// unowned slots stay empty.
    /// </summary>
    private void SetScrolbars(float timer)
    {
        int startId = curretDistrict * 9;

        for (int x = 0; x < 9; x++)
        {
            if(PlayerData.instance.houseSet[x+startId].own)
            {
                homesScrolbars[x].size = secTimer;
            }
            else
            {
                homesScrolbars[x].size = 0;
            }
            
        }
        
    }

    /// <summary>
    /// Each frame advances the tick and bonus timers, updates the ad button and, unless paused,
    /// reads input.
    /// </summary>
    private void Update()
    {
        secTimer += Time.deltaTime;

        SetScrolbars(secTimer);

        tapTimer += Time.deltaTime;

        if (tapTimer > 3&& !lockDictrict)
        {
            ToHomeTapArow.SetActive(true);
        }
        
        // Resetting to 0 drops the overshoot, so ticks fall slightly more than a second apart.
        // Every district pays, and the per-second text shows their sum before it is cleared.
        if (secTimer > 1)
        {
            secTimer = 0;
            Rent(0,false);
            Rent(1, false);
            Rent(2, false);
            SetPerSecGold();
            secAgoGold = 0;
        }

        if (!bonusGive)
        {
            bonusTimer += Time.deltaTime;
            if (bonusTimer > 10)
            {
                bonusTimer = 0;
                GiveBonus();
            }
        }

        if(GMHZ_Show.IncentivizedAvailable)
        {
            earnButton.interactable = GMHZ_Show.IncentivizedAvailable;
            earnOfftext.SetActive(false);
        }
        else
        {
            earnButton.interactable = GMHZ_Show.IncentivizedAvailable;
            earnOfftext.SetActive(true);
        }


        if (!pause)
        {
            #region ExTapp
            foreach (Touch touch in Input.touches)
            {

                if (touch.phase == TouchPhase.Began)
                {
                    tapEffectManagerScript.CreateExplosion(touch.position);
                }
            }
            #endregion

            #region Position

            // Swipes are read through mouse button 0, which Unity fills from the first touch, and
            // only when exactly one touch is present. The press position is kept. On release, a
            // drag downward by more than 150 pixels moves to the next district and a drag upward
            // by more than 150 moves to the previous one, since screen y grows upward.
            if (Input.touchCount == 1)
            {

                if (Input.GetMouseButtonDown(0))
                {
                    startTouchPosition = Input.mousePosition;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (startTouchPosition.y - Input.mousePosition.y > 150)
                    {
                        moveDistrict(true);
                    }
                    if (startTouchPosition.y - Input.mousePosition.y < -150)
                    {
                        moveDistrict(false);
                    }
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// Resets the arrow timer and pays a tap rent tapBonus times: once normally, twice during the
    /// tap bonus.
    /// </summary>
    public void MainHomeButton()
    {
        tapTimer = 0;
        ToHomeTapArow.SetActive(false);
        Rent(curretDistrict,true);
        musicManager.PlayTapMusic();
        for (int x = 1; x < tapBonus; x++)
        {
            Rent(curretDistrict, true);
        }
        ownHouse[curretDistrict].ScaleForm(false);
    }


    /// <summary>
    /// On pause, the current local time is saved as a string. On resume, the data is reloaded and
    /// the seconds since that time become the offline reward.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        Debug.Log("Focus" + pause);
        if (!pause)
        {
            PlayerData.instance.LoadData();

            GiveRevard((int)(System.DateTime.UtcNow.ToLocalTime() - System.DateTime.Parse(PlayerData.instance.time)).TotalSeconds);
        }
        else
        {
            Debug.Log(System.DateTime.UtcNow.ToLocalTime());
            PlayerData.instance.time = System.DateTime.UtcNow.ToLocalTime().ToString();
            PlayerData.instance.SaveData();
        }
    }



    /// <summary>
    /// Stores the reward in revardOut and shows the canvas; one second or less shows nothing and
    /// leaves revardOut as it was.
    /// </summary>
    private void GiveRevard(int secondsAway)
    {
        BigInteger goldReverd = 0;

        if (secondsAway > 1)
        {
            // Offline income pays half the current per-second rent for each elapsed second, e.g.
            // 100 s at 40/s gives 2,000; secondsAway/2 drops any odd second.
            goldReverd =(RentInt(0) * (secondsAway/2))+(RentInt(1) * (secondsAway / 2))+(RentInt(2) * (secondsAway / 2));
        }
        else
        {
            return;
        }
        reverdText.text = AbbreviationGold(goldReverd, 4);
        revardOut = goldReverd;
        revardCanvas.SetActive(true);
    }

    /// <summary>
    /// Per-second rent of one district, with the manager percent and rentBonus applied to each
    /// house, so an active rent bonus also doubles the offline reward. Unlike Rent, it rolls no
    /// chance and shows no text.
    /// </summary>
    private BigInteger RentInt(int district)
    {
        int startId = district * 9;
        BigInteger rent = 0;

        for (int x = startId; x < startId + 9; x++)
        {
            if (PlayerData.instance.houseSet[x].own)
            {
                rent = rent + BigInteger.Parse(PlayerData.instance.houseSet[x].rent)* managerRentBonyses[district] / 100* rentBonus;
            }
        }

        return rent;
    }

    /// <summary>
    /// Reward waiting to be credited; GiveRevard sets it, and CloseRevardCanvas adds it to gold and
    /// then clears it.
    /// </summary>
    BigInteger revardOut = 0;

    /// <summary>
    /// Credits and saves the pending reward, then calls GMHZ_Show.Instance.ShowNow.
    /// </summary>
    public void CloseRevardCanvas()
    {
        PlayerData.instance.gold = PlayerData.instance.gold+revardOut;
        revardOut = 0;
        PlayerData.instance.SaveData();
        UpdatePlayerGoldText();
        GMHZ_Show.Instance.ShowNow();
    }

    /// <summary>
    /// Saves the quit time in the same local-time string format that Start parses.
    /// </summary>
    void OnApplicationQuit()
    {
        Debug.Log(System.DateTime.UtcNow.ToLocalTime());
        PlayerData.instance.time = System.DateTime.UtcNow.ToLocalTime().ToString();
        PlayerData.instance.SaveData();
        Debug.Log("application out");
    }

    /// <summary>
    /// Formats large numbers by dividing by 1000 until the value is below 10^charactersInNumber,
    /// then appending the suffix. For example, with 4, 1,234,567 becomes "1234K" and 12,345,678
    /// becomes "12M". Unlike SetRents, no space precedes the suffix.
    /// </summary>
    public string AbbreviationGold(BigInteger number, int charactersInNumber)
    {
        string output="";

        BigInteger filter = 1;

        // filter = 10^charactersInNumber; numbers below it are shown in full, so with 4 digits
        // 9,999 stays as is.
        for(int x=0; x< charactersInNumber; x++)
        {
            filter *= 10;
        }

        if (number >= filter)
        {
            
            BigInteger temp = number;
            int prefiksNumber = -1;
            while (temp >= filter)
            {
                temp /= 1000;
                prefiksNumber++;
            }

            output = temp.ToString();

            while (prefiksNumber > prefikses.Length - 1)
            {
                output += prefikses[prefikses.Length - 1];
                prefiksNumber = prefiksNumber - prefikses.Length;
            }
            output += prefikses[prefiksNumber];
            
        }
        else
        {
            output = number.ToString();
        }


        return output;
    }
}
