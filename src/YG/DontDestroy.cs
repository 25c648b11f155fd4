/*
 * Keeps its GameObject alive across scene loads, starting in Awake.
 */
using UnityEngine;

namespace YG
{
    public class DontDestroy: MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
