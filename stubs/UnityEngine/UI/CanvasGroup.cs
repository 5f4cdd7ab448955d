// Stand-in for UnityEngine.CanvasGroup: alpha and interactable/raycast flags for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;
        [SerializeField] private bool _interactable = true;
        [SerializeField] private bool _ignoreParentGroups;

        internal CanvasGroup() { }

        /// <summary>Clamped to 0..1.</summary>
        public float alpha
        {
            get => _alpha;
            set => _alpha = Mathf.Clamp01(value);
        }

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public bool ignoreParentGroups
        {
            get => _ignoreParentGroups;
            set => _ignoreParentGroups = value;
        }

        /// <summary>Whether the enabled CanvasGroups on <paramref name="go"/> and above let its UI be used.</summary>
        internal static bool AllowsInteraction(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var ignoreParents = false;
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.isActiveAndEnabled) continue;
                    if (!group.interactable) return false;
                    if (group.ignoreParentGroups) ignoreParents = true;
                }

                if (ignoreParents) break;
            }

            return true;
        }
    }
}
