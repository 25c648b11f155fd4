using Animation;
using CameraTools;
using DG.Tweening;
using Rewards;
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
            // Spawns the helper first, then records a tip in PlayerPrefsHelper.
            _superHelperSpawner.Spawn();   
            PlayerPrefsHelper.AddTip();
        }
    }
}
