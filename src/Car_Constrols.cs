using UnityEngine;

/// <summary>
/// The vehicle's controls component that GasFilling looks up beside itself.
/// </summary>
public class Car_Constrols : MonoBehaviour
{
}
