using UnityEngine;

public static class WaitHelpers
{
    /// <summary>
    /// Allocates a new WaitForSeconds on every call; nothing is cached.
    /// </summary>
    public static YieldInstruction GetWaitForSeconds(float seconds) => new WaitForSeconds(seconds);
}
