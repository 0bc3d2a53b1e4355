/*
 * Carries the lock state, price and index of one car for code that reads them.
 */
using UnityEngine;

public class CarLocked : MonoBehaviour
{
    public bool carLocked = false;
    public int carPrice = 0;
    public int carIndex;
}
