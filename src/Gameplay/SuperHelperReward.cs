/*
 * Spawns a super helper when applied. During Awake it sets the super helper presenter as its
 * presenter after the base Awake runs.
 */
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class SuperHelperReward : Reward
    {
        [SerializeField] private SuperHelperSpawner _superHelperSpawner = default;
        [SerializeField] private SuperHelperPresenter _superHelperPresenter = default;
        
        protected override void Awake()
        {
            base.Awake();
            _rewardPresenter = _superHelperPresenter;
        }

        public override void ApplyReward()
        {
            _superHelperSpawner.Spawn();   
        }
    }
}
