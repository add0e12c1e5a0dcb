using UnityEngine;

namespace Common.Utils.SmartFloat
{
    /// <summary>
    /// A value worked out at most once a frame: it counts as updated only in the frame it was stored.
    /// </summary>
    public struct CachedValueFrame<T>
    {
        private T _value;
        private int _frame;
        private bool _hasValue;

        public bool IsUpdated
        {
            get { return _hasValue && _frame == Time.frameCount; }
        }

        public T GetUpdatedValue(T value)
        {
            _value = value;
            _frame = Time.frameCount;
            _hasValue = true;
            return value;
        }

        public static implicit operator T(CachedValueFrame<T> cached)
        {
            return cached._value;
        }
    }
}
