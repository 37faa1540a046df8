/*
 * Stores refuelling settings and, in Start, replaces veh with the Car_Constrols component on this
 * object.
 */
using UnityEngine;

public class GasFilling : MonoBehaviour
{
    public GameObject myBtn;
    public Car_Constrols veh;
    public float fill;
    public float fillValue = 0.15f;
    void Start()
    {
        veh = GetComponent<Car_Constrols>();
    }
}
