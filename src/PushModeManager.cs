using UnityEngine;

/// <summary>
/// The state is static, so only one pusher exists across all players at a time.
/// </summary>
public class PushModeManager : MonoBehaviour
{
    private static GameObject currentPusher; // The player in push mode
    private static GameObject lastPusher; // The last player who was pushing

    public static bool IsSomeonePushing()
    {
        return currentPusher != null;
    }

    public static GameObject GetCurrentPusher()
    {
        return currentPusher;
    }

    public static void EnterPushMode(GameObject player)
    {
        // While someone else is pushing, a second request is ignored and only logged. The player
        // needs a PlayerMovementController.
        if (currentPusher == null) // Allow push only if no one is pushing
        {
            currentPusher = player;
            // lastPusher is set on entry and never cleared on exit, so it still names the last
            // player after pushing stops.
            lastPusher = currentPusher; // Update the last pusher
            player.GetComponent<PlayerMovementController>().isPushing = true;

            Debug.Log($"{currentPusher.name} has entered push mode!");
        }
        else
        {
            Debug.Log($"Push mode is already occupied by {currentPusher.name}");
        }
    }

    public static void ExitPushMode(GameObject player)
    {
        // Calls from anyone but the current pusher are ignored.
        if (currentPusher == player) // Only the current pusher can exit push mode
        {
            player.GetComponent<PlayerMovementController>().isPushing = false;
            currentPusher = null; // Clear the push mode
            // Keep the lastPusher value unchanged

            Debug.Log($"{player.name} has exited push mode.");
        }
    }

    public static GameObject LastPusher => lastPusher;
}
