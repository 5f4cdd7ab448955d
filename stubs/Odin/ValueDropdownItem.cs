// Stand-in for Sirenix.OdinInspector.ValueDropdownItem<T>: a label and a value offered by an inspector dropdown.
namespace Sirenix.OdinInspector
{
    public struct ValueDropdownItem<T>
    {
        public string Text;
        public T Value;

        public ValueDropdownItem(string text, T value)
        {
            Text = text;
            Value = value;
        }
    }
}
