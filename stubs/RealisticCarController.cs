// Stand-in for Realistic Car Controller: the car's speed, set by the host; nothing drives it.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
}
