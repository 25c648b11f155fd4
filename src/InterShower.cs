/*
 * Shows the reward screen held by the injected RewardsInit when Show is called.
 */
using UnityEngine;
using Zenject;

public class InterShower : MonoBehaviour
{
    [Inject] private RewardsInit _rewardsInit;
    
    public void Show()
    {
        _rewardsInit.RewardScreen.Show();
    }
}
