using UnityEngine;

public class Timer : MonoBehaviour
{
    [SerializeField] private float time = 180f; // seconds left in the round
    public bool isGameOver;

    /// <summary>
    /// Counts down in scaled time, so it stands still while the game is paused. Once it runs out,
    /// PauseMenuHandler no longer pauses.
    /// </summary>
    void Update()
    {
        if (isGameOver)
        {
            return;
        }

        time -= Time.deltaTime;
        if (time <= 0f)
        {
            time = 0f;
            isGameOver = true;
        }
    }
}
