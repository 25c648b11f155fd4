/*
 * Registers the inspector-assigned RewardsInit as a single shared instance for Zenject.
 */
using UnityEngine;
using Zenject;

public class RewardsInitInstaller : MonoInstaller
{
    [SerializeField]
    private RewardsInit _rewardsInit;

    public override void InstallBindings()
    {
        Container.Bind<RewardsInit>().FromInstance(_rewardsInit).AsSingle();
    }
}
