using UnityEngine;

namespace IntenseTPS
{
	/// <summary>
	/// This is a database file where you can store values you might
	/// want to grab later from a weapon/bullet or vice-versa
	/// </summary>
	public class ProjectileBase : MonoBehaviour
	{
		public string projectileName = "Enter Bullet/Projectile name here...";

		/// <summary>
		/// Stored only for lookup by other scripts.
		/// </summary>
		public float bulletCaliber;

		public Sprite hudSprite;//In HUD

	}
}
