/*
 * Binds the scene's DinosManager as one shared instance for Zenject injection.
 */
using UnityEngine;
using Zenject;

public class DinosManagerInstaller : MonoInstaller
{
    [SerializeField]
    private DinosManager _dinosManager;

    public override void InstallBindings()
    {
        Container.Bind<DinosManager>().FromInstance(_dinosManager).AsSingle();
    }
}
