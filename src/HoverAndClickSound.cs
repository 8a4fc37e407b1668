/*
 * Plays UI sound through the shared SoundFXManager: the hover clip at volume 0.2 when the pointer
 * enters, and the click clip at 0.8 when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverAndClickSound : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    public AudioClip hoverSoundEffect;
    public AudioClip clickSoundEffect;

    public void OnPointerEnter(PointerEventData eventData)
    {
        SoundFXManager.instance.PlaySoundFXClip(hoverSoundEffect, transform, 0.2f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SoundFXManager.instance.PlaySoundFXClip(clickSoundEffect, transform, 0.8f);
    }

 }
