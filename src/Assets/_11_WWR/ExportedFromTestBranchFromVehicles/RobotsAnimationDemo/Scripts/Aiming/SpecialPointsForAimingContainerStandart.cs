/*
 * Groups a robot's aiming points and hands callers a subset chosen by distance to the target.
 * Awake flattens the inspector arrays into two cached arrays. GetPointsForRangeToTarget returns
 * one of those or the long-range array, and each result is built once and shared by reference. In
 * the editor, OnValidate fills the autofill array from child names while it is still empty, and
 * OnDrawGizmos colours each group while not in play mode.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming
{
    public class SpecialPointsForAimingContainerStandart : SpecialPointsForAimingContainerBase
    {
        /// <summary>
        /// Range thresholds: up to 15 inclusive selects every point, above 15 up to 50 inclusive
        /// selects long and middle points, and anything farther selects long points only.
        /// </summary>
        private const float DISTANCE_BOUNDARY_FOR_LOW = 15;
        private const float DISTANCE_BOUNDARY_FOR_MIDDLE = 50;

        [SerializeField]
        private string[] _namesForFindInHierarchy;

        [SerializeField]
        private Transform[] _autofillPoints;

        [SerializeField]
        private Transform[] _handsetPoints;

        [SerializeField]
        private Transform[] _handsetPointsLongRange;

        [SerializeField]
        private Transform[] _handsetPointsMiddleRange;

        [SerializeField]
        private Transform[] _handsetPointsLowRange;

        /// <summary>
        /// Built in Awake as long-range points followed by middle-range points.
        /// </summary>
        private Transform[] _longAndMediumPoints;

        /// <summary>
        /// Built in Awake in this order: long, middle, low, autofill, then hand-set points. It
        /// stays null until Awake runs.
        /// </summary>
        private Transform[] _allPoints;

        public override Transform[] Points
        {
            get
            {
                return _allPoints;
            }
        }

        /// <summary>
        /// Example: range 30 fails the first check (30 &gt; 15) and passes the second (30 &lt;=
        /// 50), so the long and middle array is returned. The same array instance is returned on
        /// every call, so a caller that modifies it changes it for all callers.
        /// </summary>
        public override Transform[] GetPointsForRangeToTarget(float range)
        {
            if (range <= DISTANCE_BOUNDARY_FOR_LOW)
            {
                return _allPoints;
            }

            if (range <= DISTANCE_BOUNDARY_FOR_MIDDLE)
            {
                return _longAndMediumPoints;
            }

            return _handsetPointsLongRange;
        }

        private void Awake()
        {
            // The capacity is only an initial size; AddRange grows the list as needed.
            var tmpPoints = new System.Collections.Generic.List<Transform>(
                    _handsetPointsLowRange.Length + _handsetPointsMiddleRange.Length);

            tmpPoints.AddRange(_handsetPointsLongRange);
            tmpPoints.AddRange(_handsetPointsMiddleRange);

            _longAndMediumPoints = tmpPoints.ToArray();

            tmpPoints = new System.Collections.Generic.List<Transform>(
                    _autofillPoints.Length + _handsetPoints.Length);

            tmpPoints.AddRange(_handsetPointsLongRange);
            tmpPoints.AddRange(_handsetPointsMiddleRange);
            tmpPoints.AddRange(_handsetPointsLowRange);
            tmpPoints.AddRange(_autofillPoints);
            tmpPoints.AddRange(_handsetPoints);


            _allPoints = tmpPoints.ToArray();
        }

        /// <summary>
        /// Can be run from the component's context menu; OnValidate also calls it.
        /// </summary>
        [ContextMenu("FindPointsInHierarchyByName")]
        private void FindPointsInHierarchyByName()
        {
            var tmpPoints = new System.Collections.Generic.List<Transform>(_namesForFindInHierarchy.Length);

            // Each name may match several descendants and all matches are appended, so one name
            // can add more than one point.
            foreach (var name in _namesForFindInHierarchy)
            {
                tmpPoints.AddRange(
                    transform.FindChildsInHierarchy(name)
                );
            }

            _autofillPoints = tmpPoints.ToArray();
            Debug.LogError(string.Format("Произведено автозаполнение специальных точек для прицеливания в {0} (Найдено {1} точек)", gameObject.name, _autofillPoints.Length));

            // Hand-set points are replaced by every descendant whose object name matches one of
            // them, so a name shared by several children brings them all in. A null entry would
            // throw on point.gameObject.
            tmpPoints = new System.Collections.Generic.List<Transform>(_handsetPoints.Length);

            foreach (var point in _handsetPoints)
            {
                tmpPoints.AddRange(
                    transform.FindChildsInHierarchy(point.gameObject.name)
                );
            }

            _handsetPoints = tmpPoints.ToArray();

        }

        private void OnValidate()
        {
            // Autofill runs only when the autofill array is empty and at least one search name is
            // set. If the search finds nothing, it runs again on the next validation.
            if (_autofillPoints.Length > 0 || _namesForFindInHierarchy.Length == 0)
            {
                return;
            }

            FindPointsInHierarchyByName();
        }

        private void OnDrawGizmos()
        {
            // Gizmos are drawn only while editing, not during play.
            if (Application.isPlaying)
            {
                return;
            }

            DrawAimingPointsGizmos(_autofillPoints, new Color(1, 0, 0, 0.5f));
            DrawAimingPointsGizmos(_handsetPoints, new Color(1, 0, 0.5f, 0.5f));

            // Low-range points share the hand-set points' colour.
            DrawAimingPointsGizmos(_handsetPointsLowRange, new Color(1, 0, 0.5f, 0.5f));
            DrawAimingPointsGizmos(_handsetPointsMiddleRange, new Color(0.5f, 0, 0.5f, 0.5f));
            DrawAimingPointsGizmos(_handsetPointsLongRange, new Color(0, 1f, 0.5f, 0.5f));
        }

        private void DrawAimingPointsGizmos(Transform[] points, Color color)
        {
            // Null arrays are skipped, but a null element inside an array would throw on
            // point.position.
            if (points != null)
            {
                Gizmos.color = color;
                foreach (var point in points)
                {
                    Gizmos.DrawSphere(point.position, 0.65f);
                }
            }
        }
    }
}
