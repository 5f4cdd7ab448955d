/*
 * Shows one inventory cell: an icon, an equip marker, a stack count and a cursor highlight. A slot
 * counts as empty only when its icon has no sprite. InventoryUiVew relies on that rule to skip
 * empty cells when it moves the cursor.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Atomic.Game
{
    public class InventoryUiSlot : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Image _equip;
        [SerializeField] private TMP_Text _stack;
        [SerializeField] private Image _cursor;

        public bool CursorActive { get => _cursor.gameObject.activeSelf; set => _cursor.gameObject.SetActive(value); }
        public bool EquipActive { get => _equip.gameObject.activeSelf; set => _equip.gameObject.SetActive(value); }
        public void SetStack(int value)
        {
            _stack.text = value.ToString();
            // The count text is hidden for 0 or below.
            _stack.gameObject.SetActive(value > 0);
        }

        public bool IsEmpty() => _icon.sprite == null;

        public bool IsNotEmpty() => _icon.sprite != null;

        public void SetIcon(Sprite sprite)
        {
            _icon.sprite = sprite;
            _icon.gameObject.SetActive(sprite != null);
        }
        
        public RectTransform RectTransform { get; private set; }

        private void Awake()
        {
            CursorActive  = false;
            // RectTransform stays null until Awake runs.
            RectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Leaves the cursor as it is; only the content is reset.
        /// </summary>
        public void Clear()
        {
            SetIcon(null);
            SetStack(0);
            EquipActive = false;
        }
    }
}
