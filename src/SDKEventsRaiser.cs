using UnityEngine;

public class SDKEventsRaiser : MonoBehaviour
{
    /// <summary>
    /// Only logs; nothing is sent anywhere else.
    /// </summary>
    public void ReportOnTutorialStep(string stepName)
    {
        Debug.Log("tutorial_step " + stepName);
    }

    public void ReportOnRewardOffer(string rewardName)
    {
        Debug.Log("reward_offer " + rewardName);
    }
}
