/*
 * Registers the inspector-assigned EnclosuresManager as a single shared instance that Zenject
 * injects.
 */
using UnityEngine;
using Zenject;

public class EnclosuresManagerInstaller : MonoInstaller
{
    [SerializeField]
    private EnclosuresManager _enclosuresManager;

    public override void InstallBindings()
    {
        Container.Bind<EnclosuresManager>().FromInstance(_enclosuresManager).AsSingle();
    }
}
