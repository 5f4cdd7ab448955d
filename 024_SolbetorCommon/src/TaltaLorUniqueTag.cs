/*
 * When OnCustomTag receives a non-empty tag, every other instance whose stored tag matches,
 * inactive ones included, is reset to Untagged. This object's GameObject then takes the tag.
 */
using JetBrains.Annotations;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Editors;


namespace Solbetor.Common;

public class TaltaLorUniqueTag : TaltaLorMonoBehaviour
{
    [SerializeField]
    [YuEdUnityTag(nameof(OnCustomTag))]
    [UsedImplicitly]
    private string _newTag;

    private void OnCustomTag(string newTag)
    {
        if (string.IsNullOrEmpty(newTag)) return;

        TaltaLorUniqueTag[] list = FindObjectsByType<TaltaLorUniqueTag>(FindObjectsInactive.Include,
            FindObjectsSortMode.None);

        foreach (TaltaLorUniqueTag item in list)
        {
            if (item == this) continue;

            if (item._newTag != newTag) continue;


            item.gameObject.tag = "Untagged";
            item._newTag = "Untagged";
        }

        // Its own _newTag is not written here; only the GameObject tag is set.
        gameObject.tag = newTag;
    }
}
