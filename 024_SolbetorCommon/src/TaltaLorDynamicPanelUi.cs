/*
 * Builds a debug panel at runtime under a given canvas: a tinted background, a header holding the
 * title, a one-pixel divider and a vertically laid-out content column. Awake builds these in that
 * order because each later piece parents to, or sits below, the panel rect made first. CreateItem
 * appends a label/value row, resizes the panel to header plus divider plus content, and re-applies
 * anchoring. AddItemCallback pairs a row's value text with a getter that UpdateItems uses.
 */
using Solbetor.Core;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Solbetor.Common;

public class TaltaLorDynamicPanelUi : TaltaLorMonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, since CreatePanel parents the panel to this canvas's
    /// transform.
    /// </summary>
    [Header("Panel Settings")] public Canvas canvas;
    public string title = "Debug Panel";
    /// <summary>
    /// Chooses which corner, edge midpoint or centre of the canvas the panel pins to;
    /// UpdatePanelAnchoring applies it.
    /// </summary>
    public TaltaLorAnchorEnum panelAnchoring = TaltaLorAnchorEnum.upLeft;
    /// <summary>
    /// These sizes are read when elements are built, so later changes affect only elements created
    /// afterwards; itemRowHeight is read again for every new row.
    /// </summary>
    public float panelWidth = 400f;
    public float headerHeight = 30f;
    public float itemRowHeight = 22f;
    public float spacing = 4f;

    [Header("Colors")] public Color panelColor = new Color(0f, 0f, 0f, 0.5f);
    public Color headerColor = new Color(0.2f, 0.2f, 0.2f, 0.8f);
    public Color dividerColor = Color.white;
    public Color itemLabelColor = Color.white;
    public Color itemValueColor = Color.cyan;

    [Header("Extra")] public float headerFontSize = 18f;
    public float itemFontSize = 14f;
    public float itemLabelWidth = 150f;

    private RectTransform _panelRect;
    private RectTransform _headerRect;
    private RectTransform _contentRect;
    /// <summary>
    /// Only rows added through AddItemCallback are tracked here; rows made by calling CreateItem
    /// alone are not refreshed by UpdateItems.
    /// </summary>
    private readonly List<TaltaLorDynamicPanelItem> _items = new List<TaltaLorDynamicPanelItem>();

    public void Awake()
    {
        CreatePanel();
        CreateHeader();
        CreateDivider();
        CreateContentContainer();
        UpdatePanelAnchoring();
    }


    private void CreatePanel()
    {
        // The object name joins the anchoring value and the runtime type name, e.g. "upLeft -
        // TaltaLorDynamicPanelUi".
        var panelGo = new GameObject($"{panelAnchoring} - {GetType().Name}",
            typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));

        panelGo.transform.SetParent(canvas.transform, false);

        _panelRect = panelGo.GetComponent<RectTransform>();
        // Starts at header height only; CreateItem grows the height as rows are added.
        _panelRect.sizeDelta = new Vector2(panelWidth, headerHeight);
        panelGo.GetComponent<Image>().color = panelColor;
    }

    private void CreateHeader()
    {
        var headerGo = new GameObject("Header", typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));
        headerGo.transform.SetParent(_panelRect, false);

        _headerRect = headerGo.GetComponent<RectTransform>();
        _headerRect.anchorMin = new Vector2(0f, 1f); // Top-left
        _headerRect.anchorMax = new Vector2(1f, 1f); // Top-right
        _headerRect.pivot = new Vector2(0.5f, 1f); // Center top
        _headerRect.anchoredPosition = Vector2.zero;
        // With anchors stretched across the top, a zero width delta makes the header span the full
        // panel width at headerHeight tall.
        _headerRect.sizeDelta = new Vector2(0f, headerHeight);
        headerGo.GetComponent<Image>().color = headerColor;

        // Add title label
        var titleGo = new GameObject("TitleText", typeof(RectTransform), typeof(CanvasRenderer), typeof(TextMeshProUGUI));
        titleGo.transform.SetParent(headerGo.transform, false);

        var titleRect = titleGo.GetComponent<RectTransform>();
        titleRect.anchorMin = new Vector2(0f, 0f); // 左下
        titleRect.anchorMax = new Vector2(1f, 1f); // 右上
        titleRect.offsetMin = new Vector2(8f, 0f); // left padding
        titleRect.offsetMax = new Vector2(-8f, 0f); // right padding

        var titleTmp = titleGo.GetComponent<TextMeshProUGUI>();
        titleTmp.text = title;
        titleTmp.fontSize = headerFontSize;

        titleTmp.color = Color.white;
        titleTmp.alignment = TextAlignmentOptions.Center;
    }

    private void CreateDivider()
    {
        var dividerGo = new GameObject("HeaderDivider",
            typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));

        dividerGo.transform.SetParent(_panelRect, false);

        var rect = dividerGo.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0f, 1f);
        rect.anchorMax = new Vector2(1f, 1f);
        rect.pivot = new Vector2(0.5f, 1f);
        // With a top pivot, an offset of -headerHeight puts the top edge of the one-pixel line at
        // the bottom of the header.
        rect.anchoredPosition = new Vector2(0f, -headerHeight);
        rect.sizeDelta = new Vector2(0f, 1f);
        dividerGo.GetComponent<Image>().color = dividerColor;
    }

    private void CreateContentContainer()
    {
        var contentGo = new GameObject("Content",
            typeof(RectTransform), typeof(CanvasRenderer));

        contentGo.transform.SetParent(_panelRect, false);

        _contentRect = contentGo.GetComponent<RectTransform>();
        _contentRect.anchorMin = new Vector2(0f, 1f);
        _contentRect.anchorMax = new Vector2(1f, 1f);
        _contentRect.pivot = new Vector2(0.5f, 1f);
        // The extra 1 skips the divider, e.g. headerHeight 30 places the content top at y = -31
        // from the panel top.
        _contentRect.anchoredPosition = new Vector2(0f, -headerHeight - 1f);
        _contentRect.sizeDelta = new Vector2(0f, 0f);

        // The layout group sets each row's size but does not stretch rows, and stacks them
        // top-down with the configured spacing.
        var layoutGroup = contentGo.AddComponent<VerticalLayoutGroup>();
        layoutGroup.childControlWidth = true;
        layoutGroup.childControlHeight = true;
        layoutGroup.childForceExpandWidth = false;
        layoutGroup.childForceExpandHeight = false;
        layoutGroup.spacing = spacing;
        layoutGroup.childAlignment = TextAnchor.UpperLeft;

        var sizeFitter = contentGo.AddComponent<ContentSizeFitter>();
        // Makes the content height follow its rows' preferred heights, which CreateItem reads
        // after forcing a rebuild.
        sizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
    }


    private void UpdatePanelAnchoring()
    {
        _panelRect.ForceUpdateRectTransforms();

        // An enum value without a case here leaves the pivot and anchors unchanged.
        switch (panelAnchoring)
        {
            case TaltaLorAnchorEnum.middleCenter:
                SetPivotAndAnchor(0.5f, 0.5f);
                break;
            case TaltaLorAnchorEnum.upCenter:
                SetPivotAndAnchor(0.5f, 1f);
                break;
            case TaltaLorAnchorEnum.downCenter:
                SetPivotAndAnchor(0.5f, 0f);
                break;
            case TaltaLorAnchorEnum.upLeft:
                SetPivotAndAnchor(0f, 1f);
                break;
            case TaltaLorAnchorEnum.downLeft:
                SetPivotAndAnchor(0f, 0f);
                break;
            case TaltaLorAnchorEnum.upRight:
                SetPivotAndAnchor(1f, 1f);
                break;
            case TaltaLorAnchorEnum.downRight:
                SetPivotAndAnchor(1f, 0f);
                break;
            case TaltaLorAnchorEnum.middleLeft:
                SetPivotAndAnchor(0f, 0.5f);
                break;
            case TaltaLorAnchorEnum.middleRight:
                SetPivotAndAnchor(1f, 0.5f);
                break;
        }
    }

    private void SetPivotAndAnchor(float x, float y)
    {
        // Setting the pivot and both anchors to one normalized point with a zero offset pins that
        // point of the panel to the same point of the canvas, e.g. (1, 0) puts the panel's
        // bottom-right corner at the canvas's bottom-right.
        _panelRect.pivot = new Vector2(x, y);
        _panelRect.anchorMax = _panelRect.anchorMin = new Vector2(x, y); // pivot과 동일한 위치
        _panelRect.anchoredPosition = Vector2.zero;
        // Rebuilds immediately so sizes are current within this frame, not at the next layout
        // pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_panelRect);
    }

    /// <summary>
    /// Returns the value text so the caller can update it directly; the value starts empty unless
    /// given.
    /// </summary>
    public TextMeshProUGUI CreateItem(string label, string value = "")
    {
        var rowGo = new GameObject("ItemRow", typeof(RectTransform), typeof(CanvasRenderer));
        rowGo.transform.SetParent(_contentRect, false);

        var rowRect = rowGo.GetComponent<RectTransform>();
        rowRect.sizeDelta = new Vector2(0f, itemRowHeight); // Stretch width

        var rowLayout = rowGo.AddComponent<HorizontalLayoutGroup>();
        rowLayout.childControlWidth = true;
        rowLayout.childControlHeight = true;
        rowLayout.childForceExpandWidth = false;
        rowLayout.childForceExpandHeight = false;
        rowLayout.spacing = 8f;
        rowLayout.childAlignment = TextAnchor.MiddleLeft;

        // Label
        var labelGo = new GameObject("Label", typeof(RectTransform), typeof(CanvasRenderer), typeof(TextMeshProUGUI));
        labelGo.transform.SetParent(rowGo.transform, false);

        var labelTmp = labelGo.GetComponent<TextMeshProUGUI>();
        labelTmp.text = label;
        labelTmp.fontSize = itemFontSize;
        labelTmp.color = itemLabelColor;
        labelTmp.alignment = TextAlignmentOptions.Right;

        // The label keeps itemLabelWidth and never grows, while the value's flexibleWidth of 1
        // takes the rest of the row.
        var labelLayout = labelGo.AddComponent<LayoutElement>();
        labelLayout.preferredWidth = itemLabelWidth;
        labelLayout.flexibleWidth = 0f;

        // Value
        var valueGo = new GameObject("Value", typeof(RectTransform), typeof(CanvasRenderer), typeof(TextMeshProUGUI));
        valueGo.transform.SetParent(rowGo.transform, false);

        var valueTmp = valueGo.GetComponent<TextMeshProUGUI>();
        valueTmp.text = value;
        valueTmp.fontSize = itemFontSize;
        valueTmp.color = itemValueColor;
        valueTmp.alignment = TextAlignmentOptions.Center;

        var valueLayout = valueGo.AddComponent<LayoutElement>();
        valueLayout.flexibleWidth = 1f;

        // Force layout recalculation for Content
        LayoutRebuilder.ForceRebuildLayoutImmediate(_contentRect);

        // Update panel height based on content (header + divider + items)
        var totalHeight = _headerRect.rect.height + 1f + _contentRect.rect.height;
        // The added 1 is the divider, e.g. a 30 header and 74 of content give a panel 105 tall.
        _panelRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);

        // Re-anchor the panel if needed
        UpdatePanelAnchoring();

        // Adjust panel's Y position for top-anchored canvases to avoid overflowing above the screen
        if (panelAnchoring == TaltaLorAnchorEnum.upLeft || panelAnchoring == TaltaLorAnchorEnum.upRight ||
            panelAnchoring == TaltaLorAnchorEnum.upCenter)
        {
            // Zeroes only the vertical offset, so a top-anchored panel stays flush with the canvas
            // top edge.
            var pos = _panelRect.anchoredPosition;
            pos.y = 0;
            _panelRect.anchoredPosition = pos;
        }

        // A second rebuild after the resize and re-anchoring, so row positions match the final
        // panel.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_contentRect);

        return valueTmp;
    }

    public TaltaLorDynamicPanelItem AddItemCallback(string label, Func<string> getter)
    {
        // The row is created with an empty value; the getter is stored for UpdateItems to use.
        var tmp = CreateItem(label);

        var item = new TaltaLorDynamicPanelItem
        {
            text = tmp,
            Getter = getter
        };

        _items.Add(item);

        return item;
    }

    /// <summary>
    /// Calls Update on every item registered through AddItemCallback, in registration order.
    /// </summary>
    public void UpdateItems()
    {
        foreach (var item in _items)
        {
            item.Update();
        }
    }
}
