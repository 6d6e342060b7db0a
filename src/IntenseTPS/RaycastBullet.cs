/*
 * Stores the damage a raycast bullet deals, next to its required ProjectileBase data.
 */
using UnityEngine;

namespace IntenseTPS
{
	[RequireComponent(typeof(ProjectileBase))]
	public class RaycastBullet : MonoBehaviour
	{
		public float damage = 25;
	}
}
