using UnityEngine;

public abstract class UIMarker : MonoBehaviour
{
}
