using System;

namespace Solbetor.Core
{
    /// <summary>
    /// Type-erased selector interface.
    /// 실제 상태 순환 처리는 StateSelector&lt;TEnum&gt;가 담당한다.
    /// </summary>
    public interface IStateSelector
    {
        /// <summary>
        /// Boxed value of the typed selector's current option.
        /// </summary>
        Enum Current { get; }

        event Action<Enum> OnChanged;

        void Set(Enum state);

        void Next();

        void Prev();
    }
}
