/*
 * Drives a projector shadow from a ground raycast. Each LateUpdate it sets the projection size and
 * the material's _Fade value from the parent's RaycastPosition distance, and the size is
 * multiplied by the root's x scale. Start must run first, since it fetches the projector, the
 * raycast and the scale.
 */
using UnityEngine;

public class CharacterShadow : MonoComponent
{
		Projector projector;		
		RaycastPosition raycastGround;
		public float fadeDistance = 6.5f;
		public float minDistance;
		public float maxDistance = 3.5f;
		public float sizeAtMax = 0.3f;
		public float sizeAtMin = 1f;
		float scale = 1f;
	
		void Start()
		{
				projector = GetComponent<Projector>();
		
				if (projector) {
						projector.orthographicSize = transform.localScale.x;
						projector.farClipPlane = fadeDistance;
						// Copying the material gives this shadow its own _Fade value instead of
						// changing the shared asset.
						projector.material = new Material(projector.material);
				}
				raycastGround = transform.parent.GetComponent<RaycastPosition>();
				scale = transform.root.localScale.x;
		}
		
		void LateUpdate()
		{
				// With the default settings, a ground distance of 0 maps to size 1 and a distance
				// of 3.5 maps to 0.3, each multiplied by the root scale.
				projector.orthographicSize = Helpers.RemapRange(raycastGround.distance, minDistance, maxDistance, sizeAtMin, sizeAtMax) * scale;
				projector.material.SetFloat("_Fade", Helpers.RemapRange(raycastGround.distance, minDistance, maxDistance, 0.3f, 1));
		}
	
		void OnDestroy()
		{
				// The copied material belongs to this shadow alone.
				if (projector) {
						Destroy(projector.material);
				}
		}
	
		public void SetVisible(bool visible)
		{
				if (projector != null) {
						projector.enabled = visible;
				}
		}
}
