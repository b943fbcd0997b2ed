using UnityEngine;

/// <summary>
/// Marks an obstacle that turns; StartValues switches it off once the obstacle is hit.
/// </summary>
public class TurnAround : MonoBehaviour
{
}
