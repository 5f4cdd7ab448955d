/*
 * Fills this layout group with copies of a child prefab, either on Awake, on Start or on request.
 * The automatic fill makes _children copies once, guarded by a flag, while CreateChild can add
 * more at any time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.Core
{
    public sealed class TaltaLorUiLayoutGroupBuilder : TaltaLorMonoBehaviour
    {
        [SerializeField] int _children = 5;

        [SerializeField] RectTransform _child;

        [SerializeField] bool _createOnAwake;
        [SerializeField] bool _createOnStart;

        /// <summary>
        /// Keeps the automatic fill to one run when both Awake and Start are enabled.
        /// </summary>
        bool _wasCreated;

        public T CreateChild<T>() where T : Component
        {
            return CreateChild().GetComponent<T>();
        }

        public RectTransform CreateChild()
        {
            // Copies are parented to this transform, so the layout group arranges them.
            return Instantiate(_child, transform);
        }

        private void Awake()
        {
            if (_createOnAwake)
                CreateChilds();
        }

        private void Start()
        {
            if (_createOnStart)
                CreateChilds();
        }

        private void CreateChilds()
        {
            if (_wasCreated)
                return;

            _wasCreated = true;

            for (int i = 0; i < _children; i++)
            {
                CreateChild();
            }
        }

        private void OnEnable()
        {
            // Unity calls OnEnable after Awake and before Start, so this rebuild sees children
            // created in Awake but not those made in Start.
            LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform);
        }
    }
}
