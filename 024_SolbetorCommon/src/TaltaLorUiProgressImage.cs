/*
 * Shows progress as the fill amount of one Image, with shortcuts for empty and full. Unity clamps
 * the fill amount to 0–1.
 */
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;


namespace Solbetor.Common;

public sealed class TaltaLorUiProgressImage : TaltaLorMonoBehaviour
{
    public Image progressImage;

    public void SetProgress(float t)
    {
        progressImage.fillAmount = t;
    }

    public void SetProgressZero()
    {
        progressImage.fillAmount = 0;
    }

    public void SetProgressFull()
    {
        progressImage.fillAmount = 1;
    }
}
