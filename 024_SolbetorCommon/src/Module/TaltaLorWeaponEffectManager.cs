/*
 * Runs weapon hit effects as a chain sorted by each handler's Order, lowest first. Any change to
 * the list marks it dirty, and the sort happens lazily at the next InvokeHit. Equal orders are
 * broken by hash code so that the comparison gives a consistent order. Any handler can stop the
 * chain by setting nextEffect to false.
 */
using System.Collections.Generic;

namespace Solbetor.Common.Module
{
    public class TaltaLorWeaponEffectManager
    {
        private readonly List<ITaltaLorWeaponEffectHandler> _handlers
            = new List<ITaltaLorWeaponEffectHandler>();

        private bool _isDirty;

        public void Register(ITaltaLorWeaponEffectHandler handler)
        {
            if (!_handlers.Contains(handler))
            {
                _handlers.Add(handler);
                _isDirty = true;
            }
        }

        public void Register(TaltaLorWeaponEffectBaseSo[] handlers)
        {
            foreach (var handler in handlers)
            {
                Register(handler);
            }
        }

        public void Clear()
        {
            _handlers.Clear();
            _isDirty = true;
        }

        public void Unregister(ITaltaLorWeaponEffectHandler handler)
        {
            _handlers.Remove(handler);
            // Marks the list dirty even when the handler was not registered.
            _isDirty = true;
        }

        public void InvokeHit(TaltaLorWeaponEventArgs args)
        {
            if (_isDirty)
            {
                // An Order that changes after registration is not picked up until something else
                // marks the list dirty.
                _handlers.Sort(CompareByOrder);
                _isDirty = false;
            }

            foreach (var handler in _handlers)
            {
                handler.OnHit(args, out bool nextEffect);

                if (!nextEffect)
                {
                    break;
                }
            }
        }

        private static int CompareByOrder(
            ITaltaLorWeaponEffectHandler a,
            ITaltaLorWeaponEffectHandler b)
        {
            int result = a.Order.CompareTo(b.Order);
            if (result == 0)
            {
                return a.GetHashCode().CompareTo(b.GetHashCode());
            }

            return result;
        }
    }
}
