/*
 * Central object of the reward wheel. It hands its UI handler to the shared handler instance,
 * polls the ad service until a rewarded ad is ready and then enables the wheel buttons, and turns
 * the chosen slot into a coin count. Coins won are added both to a PlayerPrefsEx counter shown on
 * the wheel and to PlayerData gold.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VALRABEX.Utils;

namespace VALRABEX.Plugins.RewardSpin
{
    public class RewardSpinScript : MonoBehaviour
    {

        [Header("Контроллер интерфейса")]
        public RewardSpinUIHandler rewardSpinUIHandler;

        [Header("Настройки колеса")]
        public SpinWheelSetup spinWheelSetup;

        #region PRIVATE SERIALIZED FIELDS

        #endregion

        #region PUBLIC FIELDS

        #endregion

        #region PROPERTIES

        #endregion

        #region PRIVATE FIELDS

        // экземпляр синлтона
        static RewardSpinScript _instance;
        [Header("Реклама")]
        public float delayCheck = 1f; // задержка перед проверкой наличия рекламы

        internal int itemNumber;
        #endregion

        #region UNITY_EVENTS

        // задание начальных значений
        void Awake()
        {
            // Registers the inspector handler as the shared instance before Init, so Init and
            // later callers use this handler and skip the scene search.
            if(rewardSpinUIHandler != null)
            {
                RewardSpinUIHandler.instance = rewardSpinUIHandler;
            }
            rewardSpinUIHandler.Init();
        }

        // запуск настроек для колеса фортуны
        private void Start()
        {
            StartCheckAds();
        }

        #endregion

        #region MAIN_METHODS

        public bool AdsAvailable
        {
            get
            {
                // Reads the ad service's flag on every access; the value is not cached.
                return GMHZ_Show.IncentivizedAvailable;
            }
        }

        public void StartCheckAds()
        {
            StartCoroutine(CheckAds());
        }

        IEnumerator CheckAds()
        {
            var wfs = new WaitForSeconds(delayCheck);
            var _available = false;
            // Checks once every delayCheck seconds; the loop ends only when an ad is ready, so the
            // buttons below are only ever enabled here.
            while (!_available)
            {
                _available = AdsAvailable;
                yield return wfs;
            }
            if (rewardSpinUIHandler != null)
            {
                rewardSpinUIHandler.spinWheelBtn.interactable = _available;
                rewardSpinUIHandler.spinBtn.interactable = _available;
            }
            else
            {
                Debug.LogError("Не указан контроллер интерфейсом для колеса фортуны!");
            }
            yield return 0;
        }

        #endregion

        #region PROPERTY_CALLBACK_METHODS

        #endregion

        #region COROUTINES

        #endregion

        #region PUBLIC METHODS

        // экземпляр синглтона
        public static RewardSpinScript instance
        {
            get
            {
                // Found in the scene on first use and cached after that.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<RewardSpinScript>();
                }
                return _instance;
            }
        }

        public int money
        {
            get
            {
                // Kept in PlayerPrefsEx under "money", separate from PlayerData gold, and starts
                // at 0.
                return PlayerPrefsEx.GetInt("money", 0);
            }
            set
            {
                PlayerPrefsEx.SetInt("money", value);
            }
        }

        internal int rewardCount
        {
            get
            {
                // Gives the reward for the slot held in itemNumber; SpinWheel sets itemNumber
                // before it reads this, and GetReward clamps ids that are out of range.
                return spinWheelSetup.GetReward(itemNumber);
            }
        }

        public void ApplyReward()
        {
            
        }


        public void AddMoney(int count)
        {
            money += count;
            // The int converts to BigInteger on its own, so both counters grow by the same amount.
            PlayerData.instance.gold += count;
            Debug.Log("Добавлено " + count + " монет");
        }

        #endregion

        #region IEnumerators

        #endregion

        #region EVENT_HANDLERS
        #endregion
    }
}
