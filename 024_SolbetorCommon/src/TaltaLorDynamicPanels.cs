/*
 * Holds nine panel slots, one for each corner, edge midpoint and the centre, and refreshes them
 * together. UpdateItems calls each panel's UpdateItems row by row (top, middle, bottom), going
 * left to right. No slot is checked for null.
 */
using UnityEngine;
using Solbetor.Core;
using Object = UnityEngine.Object;

namespace Solbetor.Common;

public class TaltaLorDynamicPanels : TaltaLorMonoBehaviour
{
    #region Solbetor Properties

    public TaltaLorDynamicPanelUi leftTop;
    public TaltaLorDynamicPanelUi centerTop;
    public TaltaLorDynamicPanelUi rightTop;

    public TaltaLorDynamicPanelUi leftMiddle;
    public TaltaLorDynamicPanelUi centerMiddle;
    public TaltaLorDynamicPanelUi rightMiddle;

    public TaltaLorDynamicPanelUi leftBottom;
    public TaltaLorDynamicPanelUi centerBottom;
    public TaltaLorDynamicPanelUi rightBottom;

    public void UpdateItems()
    {
        leftTop.UpdateItems();
        centerTop.UpdateItems();
        rightTop.UpdateItems();

        leftMiddle.UpdateItems();
        centerMiddle.UpdateItems();
        rightMiddle.UpdateItems();

        leftBottom.UpdateItems();
        centerBottom.UpdateItems();
        rightBottom.UpdateItems();
    }

    #endregion
}
