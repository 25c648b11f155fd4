/*
 * Binds the assigned MoodController as a single instance, under its own type and every interface
 * it implements.
 */
using Zenject;
using UnityEngine;

public class MoodControllerInstaller : MonoInstaller
{
    [SerializeField]
    private MoodController _moodController;

    public override void InstallBindings()
    {
        Container.BindInterfacesAndSelfTo<MoodController>().FromInstance(_moodController).AsSingle();
    }
}
