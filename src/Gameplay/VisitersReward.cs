using System.Collections;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Gameplay
{
    public class VisitersReward : Reward
    {
        [SerializeField] private int[] _visitersPerDinoAmount = default;
        [SerializeField] private VisitersPool _visitersPool = default;
        [SerializeField] private VisitersRewardPresenter _visitersRewardPresenter = default;
        [SerializeField] private float _spawnDelay = default;
        [Inject] private VisitersSpawner _visitersSpawner = default;
        [Inject] private EnclosuresManager _enclosuresManager = default;
        
        /// <summary>
        /// Total across all dino counts, not only the counts present in the park, so it can differ
        /// from the visitors actually spawned.
        /// </summary>
        public int VisitersToSpawn => _visitersPerDinoAmount.Sum() ;

        protected override void Awake()
        {
            base.Awake();
            _rewardPresenter = _visitersRewardPresenter;
            
        }

        public override void ApplyReward()
        {
            // Runs on the visitors spawner so spawning continues even if this object is disabled.
            _visitersSpawner.StartCoroutine(Spawn());
        }

        private IEnumerator Spawn()
        {
            // One WaitForSeconds is reused for every wait instead of allocating per visitor.
            var delayForSeconds = new WaitForSeconds(_spawnDelay); 

            foreach (var item in _enclosuresManager.Enclosures)
            {
                // The enclosure's dino count indexes the array directly, so it needs one entry per
                // count from 0 to the enclosure's capacity or this throws.
                var spawnAmount = _visitersPerDinoAmount[item.DinoAmount];

                for (int i = 0; i < spawnAmount; i++)
                {
                    _visitersSpawner.SpawnVisiter(_visitersPool);
                    // Visitors arrive one per delay; with 10 total and a 0.5 s delay the last
                    // arrives after about 5 s.
                    yield return delayForSeconds;
                }
            }
        }
    }
}
