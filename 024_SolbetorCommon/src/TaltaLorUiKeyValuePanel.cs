/*
 * Fills a container with rows cloned from a template pair. CreateFieldValue sets the key and value
 * and returns the value text for later updates. CreateTitleValue turns a clone into a single bold,
 * centred, full-width title with its value hidden. CreateTest adds one title and count numbered
 * rows.
 */
using System;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Solbetor.Common;

[Serializable]
public class TaltaLorUiKeyValuePanel
{
    [SerializeField] private Canvas _canvas;
    [SerializeField] private TaltaLorUiKeyValuePair _templateKeyValuePair;
    [SerializeField] private Transform containerForKeyValuePair;

    public TextMeshProUGUI CreateFieldValue(string fieldTitle, string fieldValue = "")
    {
        TaltaLorUiKeyValuePair go = Object.Instantiate(_templateKeyValuePair, containerForKeyValuePair);
        // Each clone is activated, so the template itself can stay inactive.
        go.gameObject.SetActive(true);


        go.field.text = fieldTitle;
        go.value.text = fieldValue;

        return go.value;
    }

    public TextMeshProUGUI CreateTitleValue(string title)
    {
        TaltaLorUiKeyValuePair go = Object.Instantiate(_templateKeyValuePair, containerForKeyValuePair);
        go.gameObject.SetActive(true);

        go.ChangeToFieldSingle();

        go.field.text = title;
        go.field.alignment = TextAlignmentOptions.Center;
        go.field.fontStyle = FontStyles.Bold;

        go.value.gameObject.SetActive(false);

        // The returned text belongs to the hidden value object.
        return go.value;
    }

    public void CreateTest(int count = 10)
    {
        CreateTitleValue("Title");

        // Numbering starts at 1, so count 3 gives Field 1 to Field 3; zero or less adds only the
        // title.
        for (int i = 1; i <= count; i++)
        {
            CreateFieldValue("Field " + i, "Value");
        }
    }
}
