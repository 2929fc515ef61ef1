/*
 * Drives the wheel's panel, buttons and result popups. Init shows the coin counter, wires the two
 * buttons and subscribes to the ad service's completed and incomplete events, and OnDestroy
 * removes those subscriptions. Tapping spin disables the button and shows a rewarded ad. A
 * completed ad spins the wheel if the panel is open, while an incomplete one reopens the panel and
 * restarts the ad check. When the wheel stops, SpinCompleted shows the win or lose popup and
 * AddMoney credits the coins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.RewardSpin
{
    public class RewardSpinUIHandler : MonoBehaviour
    {

        [Header("Кнопка колеса фортуны")]
        public Button spinWheelBtn;
        [Header("Деньги")]
        public Text moneyText;

        [Header("Кнопка вращения")]
        public Button spinBtn;

        [Header("Главная панель")]
        public GameObject panel;

        [Header("Окно выйгрыша")]
        public GameObject popupWin;
        public Text textTitle;
        public Text textCount;
        /// <summary>
        /// SetReward uses indexes 0 and 1, each a string.Format pattern that takes the count as
        /// {0}.
        /// </summary>
        public string[] formatTitle;

        [Header("Окно проигрыша")]
        public GameObject popupLose;

        [Header("Звук монет")]
        public AudioSource soundCoins;


        #region PRIVATE SERIALIZED FIELDS

        #endregion

        #region PUBLIC FIELDS

        #endregion

        #region PROPERTIES

        #endregion

        #region PRIVATE FIELDS

        /// <summary>
        /// Set by RewardSpinScript.Awake, or else found in the scene on first read.
        /// </summary>
        private static RewardSpinUIHandler _instance;

        #endregion

        #region UNITY EVENTS

        #endregion

        #region MAIN_METHODS
        #endregion

        #region PROPERTY_CALLBACK_METHODS

        #endregion

        #region COROUTINES

        #endregion

        #region PUBLIC METHODS

        public static RewardSpinUIHandler instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<RewardSpinUIHandler>();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        // вывод монет
        public void Init()
        {
            moneyText.text = RewardSpinScript.instance.money.ToString();

            if (spinWheelBtn)
            {
                spinWheelBtn.onClick.AddListener(InitSpin);
                spinWheelBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }
            if (spinBtn)
            {
                spinBtn.onClick.AddListener(OnClickSpin);
                spinBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }
            // These are static events, so OnDestroy must remove the handlers or the ad service
            // would keep calling this object after it is destroyed.
            GMHZ_Show.IncentivizedComplited += ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited += InitSpin;
        }
        #endregion

        #region EVENT_HANDLERS

        void OnDestroy()
        {
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        /// <summary>
        /// Runs from the wheel button and on an incomplete ad: it opens the panel, restarts ad
        /// polling and resets the chosen slot.
        /// </summary>
        void InitSpin()
        {
            SetActive(true);
            RewardSpinScript.instance.StartCheckAds();
            RewardSpinScript.instance.itemNumber = 0; // хак
        }

        public void OnClickSpin()
        {
            // Stays disabled until CheckAds enables it again, which blocks a second ad request
            // while one is showing.
            spinBtn.interactable = false; // отключаем кнопку
            GMHZ_Show.Instance.ShowIncentivized();
        }
        public void OnCloseClick()
        {
            SetActive(false);
        }

        public void ActivateSpin()
        {
            // The same ad event also pays the income bonus; the wheel spins only while it is open.
            if (panel.activeSelf)
            {
                SpinWheel.instance.StartSpin();
            }
        }

        // завершение вращения колеса и переход ко второой части интерфейса
        public void SpinCompleted()
        {
            // Restarts the ad check so the buttons come back once the next ad is ready.
            RewardSpinScript.instance.StartCheckAds();
            SetReward(RewardSpinScript.instance.itemNumber, RewardSpinScript.instance.rewardCount);
        }

        public void AddMoney(int count)
        {
            RewardSpinScript.instance.AddMoney(count);
            moneyText.text = RewardSpinScript.instance.money.ToString();
        }


        /// <summary>
        /// A count of 0 shows the lose popup. Otherwise the title uses formatTitle[1] for ids 1 to
        /// length minus 1 and formatTitle[0] for id 0 or any id out of range; for example, with 8
        /// rewards id 3 picks index 1 and id 0 picks index 0.
        /// </summary>
        public void SetReward(int idItem, int count)
        {
            if (count == 0)
            {
                popupWin.SetActive(false);
                popupLose.SetActive(true);
            }
            else
            {
                var titleIndex = 0;
                if (idItem > 0 && idItem < RewardSpinScript.instance.spinWheelSetup.rewardsList.Length)
                {
                    titleIndex = 1;
                }
                textTitle.text = string.Format(formatTitle[titleIndex], count);
                textCount.text = count.ToString();
                popupWin.SetActive(true);
                popupLose.SetActive(false);
                soundCoins.Play();
            }
        }

        /// <summary>
        /// Closing takes two steps: with a popup open, false only hides the popups, and a second
        /// false hides the panel.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                panel.SetActive(true);
            }
            else
            {
                if (popupWin.activeSelf || popupLose.activeSelf)
                {
                    popupWin.SetActive(false);
                    popupLose.SetActive(false);
                }
                else
                {
                    panel.SetActive(false);
                }
            }
        }
        #endregion
    }
}
