using UnityEngine;
using Zenject;

public class VisitersInstaller : MonoInstaller
{
    [SerializeField]
    private VisitersSpawner _visitersSpawner;
    [SerializeField]
    private VisitersAmountRecord _visitersAmountRecord;

    /// <summary>
    /// Binds the inspector-assigned scene instances, so every injection gets the same object.
    /// </summary>
    public override void InstallBindings()
    {
        Container.Bind<VisitersSpawner>().FromInstance(_visitersSpawner).AsSingle();
        Container.Bind<VisitersAmountRecord>().FromInstance(_visitersAmountRecord).AsSingle();
    }
}
