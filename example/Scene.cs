/*
 * Builds the game's scene in code and keeps every object it creates in objects, in creation order,
 * which Find and the host's listing rely on. Small helpers each create one object under a parent
 * and add one component. Build creates PlayerData first, then wires GameManager and the other
 * scripts under an inactive Game root: their fields, their button listeners and their child
 * objects. It activates that root only at the end, so no script under it gets Awake or OnEnable
 * before all its fields are set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VALRABEX.Plugins.RewardSpin;

/// <summary>
/// The game's scene, built in code as the Unity scene holds it: PlayerData first, then the game's
/// objects, created inactive, their fields set as the inspector sets them, then activated.
/// </summary>
public class Scene
{
    /// <summary>
    /// Destroyed or otherwise false-testing objects stay in the list. Find skips them through the
    /// `o &amp;&amp;` test.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();

    public GameObject Find(string name)
    {
        return objects.Find(o => o && o.name == name);
    }

    /// <summary>
    /// The flag sets the object's own active state. Under an inactive parent, the object still
    /// counts as inactive in the hierarchy until the parent is activated.
    /// </summary>
    GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.SetActive(active);
        objects.Add(go);
        return go;
    }

    T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        Text label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null action adds no listener. Earn, WheelButton and Spin are created this way, so a tap on
    /// them does nothing unless other code adds a listener.
    /// </summary>
    Button Tap(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        Button button = Add<Button>(name, parent, active);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    Image Picture(string name, Transform parent, Sprite sprite, bool active = true)
    {
        Image image = Add<Image>(name, parent, active);
        image.sprite = sprite;
        return image;
    }

    AudioSource Sound(string name, Transform parent, bool loop = false)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// The sprite carries only a name, which is what the host's listing prints.
    /// </summary>
    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// Each house gets five level models as children, named after it, such as "Home4Model0" to
    /// "Home4Model4". Each level field holds a one-element array.
    /// </summary>
    HouseSceneHolder House(string name, Transform parent, Vector3 position)
    {
        HouseSceneHolder house = Add<HouseSceneHolder>(name, parent);
        house.transform.position = position;
        GameObject[][] sets = new GameObject[5][];
        for (int l = 0; l < 5; l++)
        {
            sets[l] = new[] { Make(name + "Model" + l, house.transform) };
        }
        house.lvl = sets[0];
        house.lvl1 = sets[1];
        house.lvl2 = sets[2];
        house.lvl3 = sets[3];
        house.lvl4 = sets[4];
        return house;
    }

    public static Scene Build()
    {
        Scene s = new Scene();
        // PlayerData is the first entry in objects. It is created active and outside the Game
        // root, so the root's activation at the end does not hold it back.
        s.Add<PlayerData>("PlayerData", null);
        // The root starts inactive, so scripts created under it are not awoken while their fields
        // are still empty.
        Transform root = s.Make("Game", null, false).transform;

        GameManager gm = s.Add<GameManager>("GameManager", root);
        gm.cameraHolder = s.Make("CameraHolder", root);
        gm.PlayerGoldText = s.Label("Gold", root);
        gm.PlayerPerSecGoldText = s.Label("PerSecond", root);
        gm.lvlHouseForNextViw = new[] { 10, 25, 50, 100 };
        gm.homesGO = new HouseSceneHolder[27];
        gm.ownHouse = new HouseSceneHolder[3];
        // There are three districts 270 units apart along z. Each district has its main house at z
        // 270d+40 and nine homes at x −40 to 40 and z 270d+60. For example, d=1 and x=2 gives
        // homesGO[11], "Home11", at (−20, 0, 330).
        for (int d = 0; d < 3; d++)
        {
            gm.ownHouse[d] = s.House("MainHouseModel" + d, root, new Vector3(0, 0, 270 * d + 40));
            for (int x = 0; x < 9; x++)
            {
                gm.homesGO[d * 9 + x] = s.House("Home" + (d * 9 + x), root, new Vector3(x * 10 - 40, 0, 270 * d + 60));
            }
        }
        s.Tap("MainHouse", root, gm.MainHomeButton);
        gm.HomesButtonsCanvas = s.Make("HouseButtons", root);
        gm.homesButton = new GameObject[9];
        gm.homesButtonPriseText = new Text[9];
        gm.homesButtonRentText = new Text[9];
        gm.upgradesButton = new Button[9];
        gm.homesSliderProgerss = new Slider[9];
        gm.homesScrolbars = new Scrollbar[9];
        for (int i = 0; i < 9; i++)
        {
            // The copy gives each lambda its own index. Capturing i directly would make every
            // button see the loop's final value, 9.
            int id = i;
            // The nine house buttons sit directly under the root. Their info panels sit under
            // HouseButtons.
            s.Tap("House" + i, root, () => gm.HomeButton(id));
            Transform panel = s.Make("Panel" + i, gm.HomesButtonsCanvas.transform).transform;
            gm.homesButton[i] = panel.gameObject;
            gm.homesButtonPriseText[i] = s.Label("Price" + i, panel);
            gm.homesButtonRentText[i] = s.Label("Rent" + i, panel);
            gm.upgradesButton[i] = s.Tap("Upgrade" + i, panel, () => gm.UpgradeButton(id));
            gm.homesSliderProgerss[i] = s.Add<Slider>("Progress" + i, panel);
            gm.homesScrolbars[i] = s.Add<Scrollbar>("RentBar" + i, panel);
        }

        // The bonus button starts inactive, and so does its child label, until something activates
        // the button.
        gm.BonusButton = s.Tap("Bonus", root, gm.ClikBonusButton, false).gameObject;
        gm.bonusText = s.Label("BonusText", gm.BonusButton.transform);
        gm.BonusCanvas = s.Make("BonusCanvas", root, false);
        Transform bonusCanvas = gm.BonusCanvas.transform;
        gm.bonusCanvasText = s.Label("BonusOffer", bonusCanvas);
        gm.earnButton = s.Tap("Earn", bonusCanvas, null);
        gm.earnOfftext = s.Label("NoAd", bonusCanvas, "No ad available now").gameObject;
        s.Tap("BonusClose", bonusCanvas, () => gm.BonusCanvas.SetActive(false));

        gm.revardCanvas = s.Make("RewardCanvas", root, false);
        gm.reverdText = s.Label("RewardText", gm.revardCanvas.transform);
        // CloseRevardCanvas runs before the canvas is hidden, so it still sees the reward canvas
        // active.
        s.Tap("Collect", gm.revardCanvas.transform, () =>
        {
            gm.CloseRevardCanvas();
            gm.revardCanvas.SetActive(false);
        });

        gm.lockImage = s.Picture("Lock", root, Blank("lock")).gameObject;
        gm.ArowsGO = s.Picture("Arrows", root, Blank("arrows")).gameObject;
        gm.ToHomeTapArow = s.Picture("TapArrow", root, Blank("tap arrow"), false).gameObject;
        gm.emtiSprite = Blank("empty");
        gm.managersSprines = new Sprite[7];
        for (int i = 0; i < 7; i++)
        {
            gm.managersSprines[i] = Blank("manager" + i);
        }

        ManagerCanvas managerCanvas = s.Add<ManagerCanvas>("ManagerCanvas", root);
        managerCanvas.gameManager = gm;
        managerCanvas.managerCanvasGO = s.Make("ManagerList", managerCanvas.transform, false);
        // A slot button passes its slot number, and the shop button passes −1. The game is paused
        // before the list is shown and filled.
        System.Action<int> openList = place =>
        {
            gm.Pause(true);
            managerCanvas.managerCanvasGO.SetActive(true);
            managerCanvas.SetUPManagers(place);
        };
        gm.managersAvatars = new Image[3];
        for (int p = 0; p < 3; p++)
        {
            int place = p;
            // The slot's Button and its avatar Image share one object. managersAvatars holds the
            // Image.
            gm.managersAvatars[p] = s.Tap("ManagerSlot" + p, root, () => openList(place)).gameObject.AddComponent<Image>();
        }
        s.Tap("ManagersShop", root, () => openList(-1));
        Transform list = managerCanvas.managerCanvasGO.transform;
        managerCanvas.Holder = s.Make("ManagerHolder", list).AddComponent<RectTransform>();
        managerCanvas.managers = new GameObject[20];
        managerCanvas.managersRT = new RectTransform[20];
        managerCanvas.names = new Text[20];
        managerCanvas.prises = new Text[20];
        managerCanvas.spec = new Text[20];
        managerCanvas.avatars = new Image[20];
        managerCanvas.priseImage = new Image[20];
        // Twenty rows are built up front. Each row object is itself the button that reports its
        // index.
        for (int i = 0; i < 20; i++)
        {
            int id = i;
            GameObject row = s.Make("Manager" + i, managerCanvas.Holder);
            managerCanvas.managers[i] = row;
            managerCanvas.managersRT[i] = row.AddComponent<RectTransform>();
            row.AddComponent<Button>().onClick.AddListener(() => managerCanvas.ManagerButton(id));
            managerCanvas.names[i] = s.Label("Manager" + i + "Name", row.transform);
            managerCanvas.prises[i] = s.Label("Manager" + i + "Price", row.transform);
            managerCanvas.spec[i] = s.Label("Manager" + i + "Spec", row.transform);
            // A null sprite means the listing prints nothing for the avatar until one is set.
            managerCanvas.avatars[i] = s.Picture("Manager" + i + "Avatar", row.transform, null);
            managerCanvas.priseImage[i] = s.Picture("Manager" + i + "PriceImage", row.transform, Blank("price"));
        }
        managerCanvas.upButton = s.Tap("ListUp", list, () => managerCanvas.Up(true)).gameObject;
        managerCanvas.downButton = s.Tap("ListDown", list, () => managerCanvas.Up(false)).gameObject;
        // Closing reverses openList: it hides the list and then unpauses.
        s.Tap("ManagerClose", list, () =>
        {
            managerCanvas.managerCanvasGO.SetActive(false);
            gm.Pause(false);
        });

        gm.musicManager = s.Add<MusicManager>("MusicManager", root);
        gm.musicManager.tapSource = s.Sound("TapSound", gm.musicManager.transform);
        // The two music sources loop, so they report playing until stopped. The other sounds count
        // as playing only briefly after Play.
        gm.musicManager.bonusMusic = s.Sound("BonusMusic", gm.musicManager.transform, true);
        gm.musicManager.defaultMusic = s.Sound("DefaultMusic", gm.musicManager.transform, true);
        gm.musicManager.buy = s.Sound("BuySound", gm.musicManager.transform);
        gm.musicManager.predator = s.Sound("PredatorSound", gm.musicManager.transform);

        gm.textManager = s.Add<TextManager>("TextManager", root);
        gm.textManager.rentTexts = new Text[9];
        gm.textManager.goldSprites = new GameObject[9];
        Sprite coin = Blank("coin");
        for (int i = 0; i < 9; i++)
        {
            // Rent labels and coin images start inactive, one pair per home slot.
            gm.textManager.rentTexts[i] = s.Label("RentLabel" + i, gm.textManager.transform, "", false);
            gm.textManager.goldSprites[i] = s.Picture("Coin" + i, gm.textManager.transform, coin, false).gameObject;
        }

        gm.tapEffectManagerScript = s.Add<TapEffectManager>("TapEffects", root);
        gm.tapEffectManagerScript.explosions = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            gm.tapEffectManagerScript.explosions[i] = s.Picture("TapEffect" + i, gm.tapEffectManagerScript.transform, Blank("tap effect"), false).gameObject;
        }

        gm.carManager = s.Add<CarManager>("Cars", root);

        PredatorsManager predators = s.Add<PredatorsManager>("Predators", root);
        gm.predatorManager = predators;
        predators.TimeToAttak = 12;
        predators.spavnPoints = new Transform[9];
        // Spawn i uses slot raidedSlots[i % 3] in district i / 3. Its x matches that home's x, and
        // its z is 270·district+52, between the main house and the homes. For example, i=4 gives
        // slot 5 in district 1 at (10, 0, 322), in front of Home14.
        int[] raidedSlots = { 3, 5, 8 };
        for (int i = 0; i < 9; i++)
        {
            Transform spawn = s.Make("Spawn" + i, predators.transform).transform;
            spawn.position = new Vector3(raidedSlots[i % 3] * 10 - 40, 0, 270 * (i / 3) + 52);
            predators.spavnPoints[i] = spawn;
        }
        predators.buttons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int id = i;
            // The raid buttons start inactive, one per district, each passing its index to
            // SaveButton.
            predators.buttons[i] = s.Tap("Raid" + i, root, () => predators.SaveButton(id), false).gameObject;
        }
        predators.predators = new PredatorWalk[4];
        for (int i = 0; i < 4; i++)
        {
            // The four predators start inactive, and each holds a reference back to the manager.
            predators.predators[i] = s.Add<PredatorWalk>("Predator" + i, predators.transform, false);
            predators.predators[i].predatorsManager = predators;
        }

        RewardSpinScript wheel = s.Add<RewardSpinScript>("Wheel", root);
        RewardSpinUIHandler wheelUI = s.Add<RewardSpinUIHandler>("WheelUI", root);
        wheel.rewardSpinUIHandler = wheelUI;
        wheel.spinWheelSetup = new SpinWheelSetup
        {
            rewardsList = new[]
            {
                new RewardItem { count = 50, chance = 4 },
                new RewardItem { count = 100, chance = 3 },
                new RewardItem { count = 0, chance = 3 },
                new RewardItem { count = 250, chance = 2 },
                new RewardItem { count = 0, chance = 3 },
                new RewardItem { count = 1000, chance = 1 },
            },
            speed = 2,
            spinDurationMin = 1,
            spinDurationMax = 3,
        };
        wheelUI.spinWheelBtn = s.Tap("WheelButton", root, null);
        wheelUI.moneyText = s.Label("SpinMoney", root);
        wheelUI.panel = s.Make("WheelPanel", root, false);
        Transform panelT = wheelUI.panel.transform;
        wheelUI.spinBtn = s.Tap("Spin", panelT, null);
        s.Tap("WheelClose", panelT, wheelUI.OnCloseClick);
        // The disc gets a RectTransform before SpinWheel is added to the same object.
        SpinWheel disc = s.Make("WheelDisc", panelT).AddComponent<RectTransform>().gameObject.AddComponent<SpinWheel>();
        disc.soundWheel = s.Sound("WheelSound", panelT);
        // Evaluated linearly, this curve gives 0.45 at 0.3 and 0.95 at 0.8, so most of the rise
        // comes in the first 60 percent.
        disc.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 0.9f), new Keyframe(1, 1));
        // The sound curve falls linearly from 1.5 to 0.5, giving 1.0 at 0.5.
        disc.animationCurveSound = new AnimationCurve(new Keyframe(0, 1.5f), new Keyframe(1, 0.5f));
        // The list holds the same curve instance as animationCurve, not a copy.
        disc.animationCurves = new List<AnimationCurve> { disc.animationCurve };
        wheelUI.popupWin = s.Make("WinPopup", panelT, false);
        wheelUI.textTitle = s.Label("WinTitle", wheelUI.popupWin.transform);
        wheelUI.textCount = s.Label("WinCount", wheelUI.popupWin.transform);
        wheelUI.formatTitle = new[] { "You won {0} coins", "Prize: {0} coins!" };
        wheelUI.popupLose = s.Make("LosePopup", panelT, false);
        s.Label("LoseText", wheelUI.popupLose.transform, "No luck this time");
        wheelUI.soundCoins = s.Sound("CoinSound", panelT);
        s.Tap("RateUs", root, gm.RateUs);

        // Activating the root last sends Awake and OnEnable to every script under it with all
        // fields already filled. Start waits for the first frame the host runs.
        root.gameObject.SetActive(true);
        return s;
    }
}
