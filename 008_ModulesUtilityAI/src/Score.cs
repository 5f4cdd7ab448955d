/*
 * Non-negative utility value: every construction path clamps to the range 0 to double.MaxValue, so
 * arithmetic that would go negative yields 0. Equality and the comparison operators use a relative
 * tolerance, while CompareTo and GetHashCode use the exact value. Implicit conversions to and from
 * double let scores mix with plain numbers. ScoreComparer orders scores from highest to lowest.
 */
using System;
using Unity.Mathematics;
using System.Runtime.CompilerServices;

namespace Modules.UtilityAI
{
    [Serializable]
    public struct Score : IEquatable<Score>, IComparable<Score>
    {
        private double _value;

        public double value
        {
            get => _value;
            // Negative input such as -0.3 is stored as 0.
            set => _value = math.clamp(value, 0, double.MaxValue);
        }

        /// <summary>
        /// Caps the value at 1 for callers that need a value between 0 and 1, so 2.5 becomes 1.
        /// </summary>
        public Score normalized => new(math.clamp(_value, 0, 1));

        public Score(double value) => _value = math.clamp(value, 0, double.MaxValue);

        public static implicit operator Score(double score) => new Score(score);
        public static implicit operator double(Score score) => score._value;

        #region Comparison

        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool operator ==(Score left, Score right) => left.Equals(right);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool operator !=(Score left, Score right) => !left.Equals(right);
        /// <summary>
        /// Values within the tolerance count as equal, so for them &lt; and &gt; are both false
        /// while &lt;= and &gt;= are both true.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool operator <(Score left, Score right) => !left.Equals(right) && left._value < right._value;
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool operator <=(Score left, Score right) => left.Equals(right) || left._value < right._value;
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool operator >(Score left, Score right) => !left.Equals(right) && left._value > right._value;
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool operator >=(Score left, Score right) => left.Equals(right) || left._value > right._value;

        #endregion

        #region Operators

        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator +(Score left, Score right) => new(left._value + right._value);
        /// <summary>
        /// A result below zero is clamped, so 0.3 - 0.5 gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator -(Score left, Score right) => new(left._value - right._value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator -(Score current) => new(-current._value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator *(Score left, Score right) => new(left._value * right._value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator /(Score left, Score right) => new(left._value / right._value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator %(Score left, Score right) => new(left._value % right._value);
        /// <summary>
        /// Returns the value plus one. The prefix increment changes only the local copy passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator ++(Score current) => new(++current._value);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Score operator --(Score current) => new(--current._value);

        #endregion

        #region Public methods

        public bool Equals(Score other) => IsClose(other._value);
        public bool Equals(double value) => IsClose(value);
        public override bool Equals(object obj) => obj is Score score && Equals(score);
        public override int GetHashCode() => _value.GetHashCode();
        /// <summary>
        /// Compares exactly, so two scores that Equals treats as equal can still sort as different
        /// here.
        /// </summary>
        public int CompareTo(Score other) => _value.CompareTo(other._value);
        public override string ToString() => $"{_value}";

        #endregion Public methods

        #region Private methods

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private bool IsClose(double other)
        {
            // The tolerance scales with the larger magnitude. 1 and 1 + 1e-16 differ by less than
            // 1e-15 and count as equal, but 0 equals only 0, because the bound is then the other
            // value times 1e-15.
            var bound = math.max(math.abs(_value), math.abs(other)) * 1E-15;
            return math.abs(_value - other) <= bound;
        }

        #endregion Private methods
    }

    public sealed class ScoreComparer : System.Collections.Generic.IComparer<Score>
    {
        public static readonly ScoreComparer Default = new();

        /// <summary>
        /// The arguments are swapped, so sorting with this comparer puts the highest score first.
        /// </summary>
        public int Compare(Score x, Score y) => y.CompareTo(x);
    }
}
