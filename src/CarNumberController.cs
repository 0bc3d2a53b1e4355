/*
 * Writes the same number string to every CarNumber listed in carNumbers.
 */
using UnityEngine;

public class CarNumberController : MonoBehaviour {
    public CarNumber[]
        carNumbers = new CarNumber[] { };

    public void SetNumber(string number) {
        foreach (CarNumber c in carNumbers)
            c.SetText(number);
    }
}
