using System;
using TMPro;

namespace Solbetor.Common;

/// <summary>
/// One row of a debug panel: its value text, refreshed from the getter.
/// </summary>
public class TaltaLorDynamicPanelItem
{
    public TextMeshProUGUI text;
    public Func<string> Getter { get; set; }

    public void Update()
    {
        text.text = Getter?.Invoke();
    }
}
