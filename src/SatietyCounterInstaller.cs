/*
 * Binds the assigned AverageSatietyCounter as a single instance, under its own type and every
 * interface it implements.
 */
using Zenject;
using UnityEngine;

public class SatietyCounterInstaller : MonoInstaller
{
    [SerializeField]
    private AverageSatietyCounter _satietyCounter;

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<AverageSatietyCounter>().FromInstance(_satietyCounter).AsSingle();
    }
}
