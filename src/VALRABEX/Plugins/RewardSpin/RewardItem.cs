/*
 * One wheel slot: the coins it pays and its relative chance weight.
 */
using UnityEngine;

namespace VALRABEX.Plugins.RewardSpin
{
    [System.Serializable]
    public class RewardItem
    {
        public int count;
        public int chance;
    }
}
