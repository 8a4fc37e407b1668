/*
 * At start, adds a HoverAndClickSound component to every Button under this object and gives each
 * one the same hover and click clips set on this manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverSoundManager : MonoBehaviour
{
    [SerializeField] private AudioClip hoverSoundEffect;
    [SerializeField] private AudioClip clickSoundEffect;

    void Start()
    {
        // Get all the buttons
        Button[] buttons = GetComponentsInChildren<Button>();

        // Add the script to all buttons
        foreach (Button btn in buttons)
        {
            // Buttons created after Start do not get a sound component.
            HoverAndClickSound hoverAndClickSound = btn.gameObject.AddComponent<HoverAndClickSound>();
            hoverAndClickSound.hoverSoundEffect = hoverSoundEffect;
            hoverAndClickSound.clickSoundEffect = clickSoundEffect;
        }
    }

}
