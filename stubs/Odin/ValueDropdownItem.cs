// Stand-in for Sirenix.OdinInspector.ValueDropdownItem<T>: a label and a value offered by an inspector dropdown.
namespace Sirenix.OdinInspector
{
    public struct ValueDropdownItem<T>
    {
        public ValueDropdownItem(string text, T value)
        {
        }
    }
}
