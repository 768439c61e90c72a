/*
 * Fades the material's _TintColor alpha from 1 to 0 over AliveTime seconds, then recycles the
 * object through its PoolGameObject. OnEnable restores full alpha each time the object comes back
 * from the pool.
 */
using UnityEngine;

public class BloodSplatOld : MonoBehaviour
{
		public float AliveTime = 2f;
		private Color color;
		private float alpha = 1f;
		private PoolGameObject poolGameObject;
		private Material material;

		private void Awake ()
		{
			this.poolGameObject = this.GetComponent <PoolGameObject> ();
		}

		private void OnEnable ()
		{
			if (this.renderer != null) {
				this.alpha = 1f;
				if (this.material == null) {
						// Accessing renderer.material makes a per-object material, so it is
						// fetched only once and cached.
						this.material = this.renderer.material;
				}
				this.color = material.GetColor ("_TintColor");
				this.color.a = this.alpha;
				this.material.SetColor ("_TintColor", color);			
			}
		}

		private void Update ()
		{
				if (this.poolGameObject == null) {
						this.poolGameObject = this.GetComponent <PoolGameObject> ();
				}

				// With AliveTime 2, alpha drops by 0.5 per second.
				this.alpha -= Time.deltaTime / this.AliveTime;

				// Clamping to exactly 0 lets the equality test below trigger recycling.
				if (this.alpha < 0f) {
						this.alpha = 0f;
				}
				this.color.a = this.alpha;
				if (this.material != null) {
						this.material.SetColor ("_TintColor", this.color);
				}
				if (this.alpha == 0 && this.poolGameObject != null) {
						this.poolGameObject.Recycle ();
				}
		}
}
