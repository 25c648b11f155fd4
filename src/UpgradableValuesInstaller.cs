/*
 * Registers the inspector-assigned UpgradableValues as a single shared instance for injection.
 */
using UnityEngine;
using Zenject;

public class UpgradableValuesInstaller : MonoInstaller
{
    [SerializeField]
    private UpgradableValues _upgradableValues;

    public override void InstallBindings()
    {
        Container.Bind<UpgradableValues>().FromInstance(_upgradableValues).AsSingle();
    }
}
