// Stand-in for UnityEngine.EventSystems.EventSystem: the current UI selection and the select/deselect events it sends.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// current is the most recently enabled EventSystem that is still enabled. No input module runs here: the
    /// device side (a test or the Player) sends pointer events with ExecuteEvents and moves the selection.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Enabled = new();

        [SerializeField] private GameObject _firstSelected;

        private GameObject _currentSelected;
        private bool _selecting;
        private BaseEventData _dummyData;

        public static EventSystem current
        {
            get => Enabled.Count > 0 ? Enabled[Enabled.Count - 1] : null;
            set
            {
                if (value == null || !Enabled.Remove(value)) return;
                Enabled.Add(value);
            }
        }

        public GameObject currentSelectedGameObject => _currentSelected;

        public bool alreadySelecting => _selecting;

        private BaseEventData BaseEventDataCache => _dummyData ??= new BaseEventData(this);

        public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, BaseEventDataCache);

        /// <summary>
        /// Sends OnDeselect to the handlers on the previous selection, selects, then sends OnSelect to the handlers on
        /// the new one. Selecting the current selection again does nothing; a handler selecting during this is refused.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (_selecting)
            {
                Debug.LogError("Attempting to select " + (selected != null ? selected.name : "null") + " while already selecting an object.", this);
                return;
            }

            _selecting = true;
            try
            {
                if (selected == _currentSelected) return;
                ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.deselectHandler);
                _currentSelected = selected;
                ExecuteEvents.Execute(_currentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                _selecting = false;
            }
        }

        protected virtual void OnEnable()
        {
            Enabled.Remove(this);
            Enabled.Add(this);
        }

        protected virtual void OnDisable() => Enabled.Remove(this);

        protected virtual void Start()
        {
            if (_firstSelected != null && _currentSelected == null)
                SetSelectedGameObject(_firstSelected);
        }

        public override string ToString() => $"{base.ToString()} selected: {(_currentSelected != null ? _currentSelected.name : "none")}";
    }
}
