/*
 * When the vehicle class is left at None, editor validation copies it from a VehicleController on
 * this object or a parent. If neither has one, it logs an error.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts
{
	public class CompenentWitVehicleClassSpecification : MonoBehaviour
	{
		/// <summary>
		/// Protected so subclasses can read the class.
		/// </summary>
		[SerializeField] protected VehicleClass _class;

		private void OnValidate()
		{
			if (_class == VehicleClass.None)
			{
				var vehicle = GetComponent<VehicleController>();
				if (vehicle == null)
				{
					vehicle = GetComponentInParent<VehicleController>();
				}
				
				if (vehicle == null)
				{
					Debug.LogError("Component AnimationStepEventListener need VehicleController on this or parent(s) object(s)");
					return;
				}

				_class = vehicle.VehicleClass;
			}
		}
	}
}
