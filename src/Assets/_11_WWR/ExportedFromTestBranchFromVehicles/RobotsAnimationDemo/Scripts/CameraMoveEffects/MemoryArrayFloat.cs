/*
 * Keeps a sliding window of the latest floats in a queue, oldest first. With size 0 or less, each
 * add is removed at once, so the sum stays 0.
 */
using System.Collections.Generic;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects
{
    public class MemoryArrayFloat : IMemoryArray<float, float>
    {
        private readonly int _size;
        private readonly Queue<float> _values = new Queue<float>();

        public MemoryArrayFloat(int size)
        {
            _size = size;
        }

        public void AddNew(float value)
        {
            _values.Enqueue(value);

            // With size 3, adding 1, 2, 3 and 4 drops the 1 and keeps 2, 3, 4: the oldest is 2 and
            // the sum is 9.
            if (_values.Count > _size)
            {
                _values.Dequeue();
            }
        }

        /// <summary>
        /// Zero while nothing has been added.
        /// </summary>
        public float GetOldestElement()
        {
            return _values.Count > 0 ? _values.Peek() : 0f;
        }

        /// <summary>
        /// The sum is recomputed over all kept values on each call.
        /// </summary>
        public float GetSumm()
        {
            float summ = 0f;

            foreach (var value in _values)
            {
                summ += value;
            }

            return summ;
        }
    }
}
