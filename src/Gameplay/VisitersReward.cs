using System.Collections;
using System.Linq;
using CameraTools;
using UnityEngine;
using Utils;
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
        /// Total across all dino types, not only types present in the park, so it can exceed the
        /// visitors actually spawned.
        /// </summary>
        public int VisitersToSpawn => _visitersPerDinoAmount.Sum() ;

        protected override void Awake()
        {
            base.Awake();
            _rewardPresenter = _visitersRewardPresenter;
            
        }

        public override void ApplyReward()
        {
            // Runs on a shared coroutine host so spawning continues even if this object is
            // disabled.
            CoroutineUtility.Instance.StartCoroutine(Spawn());
        }

        private IEnumerator Spawn()
        {
            // One WaitForSeconds is reused for every wait instead of allocating per visitor.
            var delayForSeconds = new WaitForSeconds(_spawnDelay); 

            foreach (var item in _enclosuresManager.Enclosures)
            {
                // The enum value indexes the array directly, so it needs one entry per DinoType in
                // enum order or this throws.
                var spawnAmount = _visitersPerDinoAmount[(int)item.DinoType];

                for (int i = 0; i < spawnAmount; i++)
                {
                    Visiter visiter = _visitersPool.GetElement();
                    visiter.gameObject.SetActive(true);
                    visiter.SetPosition(item.VisitersSpawn.position);
                    visiter.SetStartPath(item.EntryPoint);
                    item.VisitersController.AddVisiter(visiter);
                    // Visitors arrive one per delay; with 10 total and a 0.5 s delay the last
                    // arrives after about 5 s.
                    yield return delayForSeconds;
                }
            }
        }
    }
}
