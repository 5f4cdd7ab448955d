/*
 * A key/value row laid out by a grid. ChangeToFieldSingle switches to one column and doubles the
 * cell width (e.g. 150 becomes 300) so the key spans the row; each further call doubles it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;


namespace Solbetor.Common;

public class TaltaLorUiKeyValuePair : TaltaLorMonoBehaviour
{
    public GridLayoutGroup gridLayoutGroup;
    public TextMeshProUGUI field;
    public TextMeshProUGUI value;

    public void ChangeToFieldSingle()
    {
        gridLayoutGroup.constraintCount = 1;

        Vector2 size = gridLayoutGroup.cellSize;
        size.x *= 2;
        gridLayoutGroup.cellSize = size;
    }
}
