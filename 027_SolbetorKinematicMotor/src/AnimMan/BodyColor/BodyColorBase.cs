/*
 * Serializable color entry for one body part: a subclass supplies the part through GetBodyType,
 * and BodyType reads it.
 */
using System;
using UnityEngine;

namespace Solbetor.Kinematic.Motor.AnimMan.BodyColor
{
    [Serializable]
    public abstract class BodyColorBase
    {
        public bool isEnabled;
        public Color color;

        public YuKimAnimManBodyType BodyType => GetBodyType();

        protected abstract YuKimAnimManBodyType GetBodyType();
    }
}
