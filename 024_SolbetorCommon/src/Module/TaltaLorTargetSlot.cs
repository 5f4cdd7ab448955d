/*
 * Lays out a ring of evenly spaced slots around a base target, each slot carrying a position and a
 * free or occupied state. On Awake, the ring is sized so that slots of the given radius fit around
 * its circumference. Every frame, the slot positions are recomputed from the base target's current
 * position and facing, so the ring follows and turns with it.
 */
using System.Collections.Generic;
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Common.Module
{
    public class TaltaLorTargetRing
    {
        public float Radius;
        public List<TaltaLorTargetSlot> Slots = new();
    }

    public class TaltaLorTargetSlot
    {
        private readonly float _slotRadius;
        public Vector3 Position;
        public TaltaLorTargetSlotType SlotType;

        public TaltaLorTargetSlot(float slotRadius)
        {
            _slotRadius = slotRadius;
        }

        /// <summary>
        /// Picks red for occupied, and green for free or any other state.
        /// </summary>
        public void Update()
        {
            Color color;
            switch (SlotType)
            {
                case TaltaLorTargetSlotType.Occupied:
                    color = Color.red;
                    break;
                case TaltaLorTargetSlotType.Free:
                default:
                    color = Color.green;
                    break;
            }
        }
    }

    public class TaltaLorTargetSlots : TaltaLorMonoBehaviour
    {
        [SerializeField] private TaltaLorBaseTarget _baseTarget;

        [SerializeField] private float _ringRadius = 12f;
        [SerializeField] private float _slotRadius = 2f;

        private TaltaLorTargetRing _meleeRing;

        private void Awake()
        {
            BuildSlots();
        }

        private void Update()
        {
            UpdateSlotPositions();
        }

        private void BuildSlots()
        {
            _meleeRing = BuildRing(_ringRadius, _slotRadius);
            UpdateSlotPositions();
        }

        private TaltaLorTargetRing BuildRing(float ringRadius, float slotRadius)
        {
            float circumference = 2f * Mathf.PI * ringRadius;
            float widthPerSlot = 2f * slotRadius;
            // Slot count is how many slot diameters fit around the ring. Radius 12 gives a
            // circumference of about 75.4, and with slot radius 2 that is floor(75.4 / 4) = 18
            // slots.
            int numSlots = Mathf.FloorToInt(circumference / widthPerSlot);

            // A ring too small for even one slot is null, which UpdateRingPositions treats as
            // nothing to place.
            if (numSlots <= 0) return null;

            TaltaLorTargetRing ring = new TaltaLorTargetRing { Radius = ringRadius };
            for (int i = 0; i < numSlots; i++)
                ring.Slots.Add(new TaltaLorTargetSlot(_slotRadius));

            return ring;
        }

        private void UpdateSlotPositions()
        {
            // Without a base target, the slots keep their last positions.
            if (!_baseTarget) return;

            Vector3 center  = _baseTarget.Transform.position;
            Vector3 forward = _baseTarget.Transform.forward;

            UpdateRingPositions(_meleeRing, center, forward);
        }

        private void UpdateRingPositions(TaltaLorTargetRing ring, Vector3 center, Vector3 forward)
        {
            if (ring == null || ring.Slots.Count == 0) return;

            float angleStep = 360f / ring.Slots.Count;
            for (int i = 0; i < ring.Slots.Count; i++)
            {
                // Slot 0 sits straight ahead of the base target, and the rest follow at equal
                // steps around the up axis, so 18 slots are 20° apart.
                Vector3 offsetDir = Quaternion.AngleAxis(angleStep * i, Vector3.up) * forward;
                ring.Slots[i].Position = center + offsetDir * ring.Radius;
                ring.Slots[i].Update();
            }
        }
    }
}
