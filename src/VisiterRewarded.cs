/*
 * Leaves the zoo only when Agent exists: it resumes the agent, reports the exit and then destroys
 * the object.
 */
using UnityEngine;

public class VisiterRewarded : Visiter
{
    public override void ExitFromZoo()
    {
        if (Agent != null)
        {
            Agent.isStopped = false;
            
            OnExited?.Invoke(this);
            Destroy(gameObject);
        }
    }
}
