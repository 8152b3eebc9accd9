// Stand-in for the RCC car-physics package: only the two members that the game reads. There is no
// car physics; the start sets how far the car slides sideways.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour {
    /// <summary>How far the car's wheels slide sideways; CalculateSlip scores drift above 0.7.</summary>
    public static float wheelSlipAmountSideways;
}

public class RCC_UIController : MonoBehaviour {
    /// <summary>Set when the start prompt is pressed.</summary>
    public bool pressing;
}
