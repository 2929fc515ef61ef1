/*
 * Builds a scrolling list of managers not placed in any district, lets the player buy them and,
 * when opened for a seat, assign one to that seat of the current district. SetUPManagers(place)
 * opens the list: place -1 means shop mode, where buttons only buy, and 0 to 2 means assignment
 * mode. In assignment mode it first frees whatever manager holds that seat in the current
 * district. After each change GameManager.SetManagerBonuses and SetMangersAvatars run, so income
 * and seat portraits follow. Rows sit 300 units apart, three per page, and buttons or swipes
 * scroll one page at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagerCanvas : MonoBehaviour
{
    /// <summary>
    /// Taken from GameManager.instance in Start.
    /// </summary>
    public GameManager gameManager;
    /// <summary>
    /// Row arrays are indexed by manager index in managersData, one row per manager.
    /// </summary>
    public GameObject[] managers;
    public RectTransform[] managersRT;

    public RectTransform Holder;

    public Text[] prises;
    public Text[] names;
    public Text[] spec;
    public Image[] avatars;

    public Image[] priseImage;

    public Sprite[] avatarsSprite;

    /// <summary>
    /// -1 means shop mode; 0 to 2 is the seat of the current district being filled.
    /// </summary>
    int curretPlace=-1;

    /// <summary>
    /// Rows shown in the last build, used to count pages.
    /// </summary>
    int curretNumbers;

    /// <summary>
    /// Page of three rows on screen; maxList is the last page.
    /// </summary>
    int curretlist;
    int maxList;

    public GameObject managerCanvasGO;
    public GameObject upButton;
    public GameObject downButton;
    private char[] prefikses = { 'K', 'M', 'B', 'T', 'q', 'Q', 's', 'S', 'O', 'N', 'd', 'U', 'D' };

    /// <summary>
    /// True while moveHolder scrolls, blocking further page moves.
    /// </summary>
    private bool moveNow;

    void Start()
    {
        gameManager = GameManager.instance;
        avatarsSprite = gameManager.managersSprines;
    }

    /// <summary>
    /// Frees the manager sitting in curretPlace of the current district by setting its district and
    /// seat to -1, which puts it back in the list. It then recomputes bonuses and portraits.
    /// </summary>
    private void DelManager()
    {
        for (int x = 0; x<PlayerData.instance.managersData.Length;x++)
        {
            if(PlayerData.instance.managersData[x].curretDistrict == gameManager.curretDistrict && PlayerData.instance.managersData[x].curretPlace == curretPlace)
            {
                PlayerData.instance.managersData[x].curretDistrict = -1;
                PlayerData.instance.managersData[x].curretPlace = -1;
            }
        }

        gameManager.SetManagerBonuses();
        gameManager.SetMangersAvatars();
    }
    
    /// <summary>
    /// In shop mode, an affordable unowned manager is bought and the list rebuilt. The early return
    /// skips the bonus refresh because a bought manager has no district yet. With a seat chosen, an
    /// owned manager is placed for free and an unowned one is bought and placed if affordable;
    /// either way the canvas closes and the game unpauses. If gold is short, nothing changes.
    /// </summary>
    public void ManagerButton(int id)
    {
        if (curretPlace == -1)
        {
            if ((System.Numerics.BigInteger.Parse(PlayerData.instance.managersData[id].prise) <= PlayerData.instance.gold)&&!PlayerData.instance.managersData[id].own)
            {
                PlayerData.instance.gold = PlayerData.instance.gold - System.Numerics.BigInteger.Parse(PlayerData.instance.managersData[id].prise);
                PlayerData.instance.managersData[id].own = true;
                
                // Rebuilding also saves, since SetUPManagers calls SaveData.
                SetUPManagers(-1);
                GMHZ_Show.Instance.ShowNow();
            }
            return;
        }
        else
        {
            if (PlayerData.instance.managersData[id].own )
            {
                PlayerData.instance.managersData[id].curretDistrict = gameManager.curretDistrict;
                PlayerData.instance.managersData[id].curretPlace = curretPlace;
                PlayerData.instance.SaveData();
                gameManager.Pause(false);
                managerCanvasGO.SetActive(false);
            }
            else
            {
                if ((System.Numerics.BigInteger.Parse(PlayerData.instance.managersData[id].prise) <= PlayerData.instance.gold))
                {
                    PlayerData.instance.gold = PlayerData.instance.gold - System.Numerics.BigInteger.Parse(PlayerData.instance.managersData[id].prise);
                    PlayerData.instance.managersData[id].own = true;
                    PlayerData.instance.managersData[id].curretDistrict = gameManager.curretDistrict;
                    PlayerData.instance.managersData[id].curretPlace = curretPlace;
                    PlayerData.instance.SaveData();
                    gameManager.Pause(false);
                    managerCanvasGO.SetActive(false);
                    GMHZ_Show.Instance.ShowNow();
                   
                }
            }
        }

        gameManager.SetManagerBonuses();
        gameManager.SetMangersAvatars();
    }
    /// <summary>
    /// Opens the list for a seat or for shop mode, freeing the seat's current holder first. Only
    /// managers with no district get a row, placed 300 units apart from y 300 downward, and the
    /// holder returns to the first page.
    /// </summary>
    public void SetUPManagers(int place)
    {
        curretPlace = place;
        DelManager();

        curretlist = 0;
        Holder.localPosition = new Vector3(Holder.localPosition.x, 0, Holder.localPosition.z);
        float rowY = 300;
        curretNumbers = 0;
        // Saves right away so the freed seat persists even if the canvas closes without a choice.
        PlayerData.instance.SaveData();
        PlayerData.instance.LoadData();
        for (int x = 0; x < PlayerData.instance.managersData.Length; x++)
        {
            if (PlayerData.instance.managersData[x].curretDistrict == -1)
            {
                managers[x].SetActive(true);
                managersRT[x].localPosition = new Vector3(0, rowY, 0);
                rowY = rowY - 300;
                curretNumbers++;
                if (!PlayerData.instance.managersData[x].own)
                {
                    // Greys the price of a manager the player cannot afford.
                    if (System.Numerics.BigInteger.Parse(PlayerData.instance.managersData[x].prise) >PlayerData.instance.gold)
                    {
                        priseImage[x].color = new Color(0.5f, 0.5f, 0.5f);
                    }
                    else
                    {
                        priseImage[x].color = new Color(1, 1, 1);
                    }
                System.Numerics.BigInteger temp = System.Numerics.BigInteger.Parse(PlayerData.instance.managersData[x].prise);
                    // Prices of a million or more are divided by 1000 until below a million, so
                    // 2,500,000 shows as "2500 K".
                    if (temp >= 1000000)
                    {
                        System.Numerics.BigInteger tempSymbols = temp;
                        int prefiksNumber = -1;
                        while (tempSymbols >= 1000000)
                        {
                            tempSymbols /= 1000;
                            prefiksNumber++;
                        }

                        prises[x].text = tempSymbols.ToString() + " " + prefikses[prefiksNumber];
                    }
                    else
                    {
                        prises[x].text = temp.ToString();
                    }
                }
                else
                {
                    // Owned but unplaced managers show ACTIVATE, since placing them costs nothing.
                    prises[x].text = "ACTIVATE";
                }

                names[x].text = PlayerData.instance.managersData[x].name;
                avatars[x].sprite = gameManager.managersSprines[PlayerData.instance.managersData[x].portret];

                if (PlayerData.instance.managersData[x].spech == PlayerData.mangersEnum.plusRents)
                {
                    // Shows the same speschPlus % 100 that SetManagerBonuses adds.
                    spec[x].text = "+" + (PlayerData.instance.managersData[x].speschPlus % 100).ToString() + "% TO INCOME";
                }
                else
                {
                    spec[x].text = "-" + (PlayerData.instance.managersData[x].speschPlus % 100).ToString() + "% TO MAJOR UPGRADE COST";
                }
                
            }
            else
            {
                
                managers[x].SetActive(false);
            }
        }
        // Three rows per page: 7 rows give pages 0 to 2, and 0 rows give 0 because C# division
        // truncates toward zero.
        maxList = (curretNumbers - 1) / 3;
        ButtonControll();
    }
    private Vector3 startTouchPosition;
    /// <summary>
    /// up moves to the previous page and scrolls the holder down; otherwise it moves to the next
    /// page. Both directions stop at the ends.
    /// </summary>
    public void Up(bool up)
    {
        if (!moveNow)
        {

       
            if (up)
            {
                if (curretlist > 0)
                {
                    curretlist--;
                    moveNow = true;
                    StartCoroutine(moveHolder(-1));
                }
            }
            else
            {
                if (curretlist < maxList)
                {
                    curretlist++;
                    moveNow = true;
                    StartCoroutine(moveHolder(1));
                }
            }
        }
    }

    private void ButtonControll()
    {
        if (curretlist <= 0)
        {
            upButton.SetActive(false);
        }
        else
        {
            upButton.SetActive(true);
        }
        if (curretlist >= maxList)
        {
            downButton.SetActive(false);
        }
        else
        {
            downButton.SetActive(true);
        }

    }

    /// <summary>
    /// 25 steps of 36 units move the holder 900 units, exactly three 300-unit rows, over about one
    /// second; the buttons are updated only after it ends.
    /// </summary>
    private IEnumerator moveHolder(int up)
    {
        for (int x = 0; x<25;x++)
        {
            Holder.localPosition = new Vector3(Holder.localPosition.x, Holder.localPosition.y + (36 * up), Holder.localPosition.z);
            yield return new WaitForSeconds(0.04f);
        }
        moveNow = false;
        ButtonControll();
    }

    /// <summary>
    /// Reads one-touch swipes through mouse button 0, as GameManager does. A downward drag over 150
    /// pixels shows the previous page, and an upward one shows the next.
    /// </summary>
    void Update()
    {
        if (!moveNow)
        {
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
                        Up(true);
                    }
                    if (startTouchPosition.y - Input.mousePosition.y < -150)
                    {
                        Up(false);
                    }
                }
            }
        }
    }


}
