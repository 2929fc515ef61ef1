/*
 * Asset holding the wheel's rewards, spin speed and duration bounds, with slots picked either by
 * weighted chance or uniformly.
 */
using UnityEngine;

namespace VALRABEX.Plugins.RewardSpin
{
    public class SpinWheelSetup : ScriptableObject
    {

        [Header("Награды")]
        public RewardItem[] rewardsList;

        [Header("Скорость вращения")]
        public int speed;
        [Header("Границы продолжительности вращения")]
        public int spinDurationMin, spinDurationMax;

        [Header("Использовать ли шансы")]
        public bool useChances = true;



        /// <summary>
        /// Ids past the last reward map to the last one; negative ids map to 0.
        /// </summary>
        public int GetReward(int id)
        {
            return rewardsList[Mathf.Clamp(id, 0, rewardsList.Length - 1)].count;
        }

        public int GetRandItem()
        {
            if (useChances)
            {
                // Draws from 0 to the chance total, upper bound excluded, and returns the slot
                // whose running range holds the draw; for example, chances 50, 30 and 20 with a
                // draw of 65 give slot 1, whose range is 50 to 79.
                var randIndex = Random.Range(0, GetTotalChanceSum());
                int tmpIndex = 0;
                for (var i = 0; i < rewardsList.Length; i++)
                {
                    if ((tmpIndex <= randIndex) && (randIndex < tmpIndex + rewardsList[i].chance))
                    {
                        return i;
                    }
                    tmpIndex = tmpIndex + rewardsList[i].chance;
                }
            }
            else
            {
                // Uniform pick over all slots, with the upper bound excluded.
                return Random.Range(0, rewardsList.Length);
            }
            // Reached when no slot matched, as when every chance is 0, in which case the draw is
            // 0.
            return 0;
        }

        private int GetTotalChanceSum()
        {
            int val = 0;
            for (var i = 0; i < rewardsList.Length; i++)
            {
                val += rewardsList[i].chance;
            }
            return val;
        }
    }

}
