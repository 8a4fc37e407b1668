using UnityEngine;

public class PlayerMovementController : MonoBehaviour
{
    public bool isPushing; // set and cleared by PushModeManager while this player pushes the boulder
}
