/*
 * Spins the wheel's RectTransform to a chosen slot and reports the result. StartSpin picks a
 * duration and a slot from SpinWheelSetup. A coroutine then turns the wheel along an animation
 * curve, with a looping sound whose pitch follows a second curve. At the end RewardPlayer stores
 * the slot in RewardSpinScript, shows the result and adds the coins, and the spinning flag makes
 * StartSpin do nothing while a spin runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VALRABEX.Plugins.RewardSpin
{
    public class SpinWheel : MonoBehaviour
    {

        bool spinning = false;
        float anglePerItem;

        int randomTime;
        int itemNumber;

        [Header("Звук вращения")]
        public AudioSource soundWheel;

        [Header("Кривая анимации")]
        public bool useRandom;
        public AnimationCurve animationCurveSound;
        public AnimationCurve animationCurve;
        public List<AnimationCurve> animationCurves;

        [Header("Объект который вращаем")]
        RectTransform wheelTransform;

        #region PROPERTIES

        #endregion

        #region PRIVATE FIELDS

        private static SpinWheel _instance;

        #endregion

        #region PROPERTY_CALLBACK_METHODS

        #endregion

        #region UNITY EVENTS

        #endregion

        #region COROUTINES

        #endregion

        #region MAIN_METHODS
        #endregion

        #region PUBLIC METHODS
        public static SpinWheel instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SpinWheel>();
                }
                return _instance;
            }
        }
        #endregion

        #region EVENT_HANDLERS

        private void Start()
        {
            wheelTransform = GetComponent<RectTransform>();
            SetupWheel();
        }

        void SetupWheel()
        {
            spinning = false;
            // Integer division gives whole degrees, so 8 rewards make 45 per slot; an empty
            // rewardsList throws DivideByZeroException.
            anglePerItem = 360 / RewardSpinScript.instance.spinWheelSetup.rewardsList.Length;
        }

        public void StartSpin()
        {
            if (!spinning)
            {
                // Random.Range with ints leaves out the maximum, so durations run from
                // spinDurationMin to spinDurationMax minus 1.
                randomTime = Random.Range(RewardSpinScript.instance.spinWheelSetup.spinDurationMin, RewardSpinScript.instance.spinWheelSetup.spinDurationMax); // random number between min and max which decides how long the spin lasts
                itemNumber = RewardSpinScript.instance.spinWheelSetup.GetRandItem();
                // The total turn is speed full circles per duration unit plus the slot's offset;
                // for example, speed 2, randomTime 3, item 2 and 45 degrees give 2*360*3 + 90 =
                // 2250 degrees.
                var maxAngle = RewardSpinScript.instance.spinWheelSetup.speed * 360 * randomTime + itemNumber * anglePerItem;
                // A spin lasts 5 seconds per duration unit, so randomTime 3 gives 15 seconds.
                StartCoroutine(SpinTheWheel(5 * randomTime, maxAngle));
            }
        }
        IEnumerator SpinTheWheel(float time, float maxAngle)
        {
            spinning = true;

            float timer = 0f;
            var startAngle = wheelTransform.eulerAngles.z;
            // Subtracting the current angle makes the final absolute angle equal maxAngle,
            // wherever the last spin stopped.
            maxAngle = maxAngle - startAngle;

            // With an empty list Random.Range(0, 0) returns 0, and the list is indexed only when
            // useRandom is set.
            var animationCurveNumber = Random.Range(0, animationCurves.Count);
            if (useRandom)
            {
                Debug.Log("Animation Curve №" + animationCurveNumber);
            }
            var animCurve = useRandom ? animationCurves[animationCurveNumber] : animationCurve;

            if (soundWheel)
            {
                soundWheel.loop = true;
                soundWheel.Play();
            }

            Vector3 tempEulerAngles = Vector3.zero;

            // запускаем цикл вращения
            while (timer < time)
            {
                // The curve maps progress from 0 to 1 to a share of the turn; because the angle is
                // snapped to the target after the loop, a curve that does not end at 1 shows a
                // jump.
                var angle = maxAngle * animCurve.Evaluate(timer / time);

                tempEulerAngles.z = angle + startAngle;
                wheelTransform.eulerAngles = tempEulerAngles;

                timer += Time.deltaTime; // progress the timer by the time that passed since the last Update call
                if (soundWheel)
                {
                    soundWheel.pitch = animationCurveSound.Evaluate(timer / time);
                }
                yield return 0;
            }
            // Snaps to the exact target, since the last frame stops short of the full time.
            tempEulerAngles.z = maxAngle + startAngle;
            wheelTransform.eulerAngles = tempEulerAngles;
            spinning = false;

            if (soundWheel)
            {
                soundWheel.Stop();
            }

            RewardPlayer(); // выдаем приз
        }

        void RewardPlayer()
        {
            // Stores the slot first, because SpinCompleted and rewardCount both read it.
            RewardSpinScript.instance.itemNumber = itemNumber;
            Debug.Log(string.Format("Вы выйграли приз №{0}: {1}", itemNumber, RewardSpinScript.instance.rewardCount));
            RewardSpinUIHandler.instance.SpinCompleted();
            // The popup is filled before the coins are credited, and both use the same
            // rewardCount.
            RewardSpinUIHandler.instance.AddMoney(RewardSpinScript.instance.rewardCount);
        }
        #endregion
    }

}
