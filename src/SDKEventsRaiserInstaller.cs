/*
 * Binds the scene's SDKEventsRaiser as one shared instance that Zenject can inject.
 */
using UnityEngine;
using Zenject;

public class SDKEventsRaiserInstaller : MonoInstaller
{
    [SerializeField]
    private SDKEventsRaiser _sdkEventsRaiser;

    public override void InstallBindings()
    {
        Container.Bind<SDKEventsRaiser>().FromInstance(_sdkEventsRaiser).AsSingle();
    }
}
