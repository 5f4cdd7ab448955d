using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    // 최상위 인터페이스
    public interface ITaltaLorWeaponEffectHandler
    {
        int Order { get; }

        // nextEffect를 false로 설정하면 그 뒤 이펙트는 실행 안 됨
        void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect);
    }

    public abstract class TaltaLorWeaponEffectBaseSo : TaltaLorScriptableObject, ITaltaLorWeaponEffectHandler
    {
        public abstract void OnHit(TaltaLorWeaponEventArgs args, out bool nextEffect);

        public int Order => GetOrder();

        protected virtual int GetOrder() => 0;
    }
}
