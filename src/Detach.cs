/*
 * Lets an object leave its parent in the hierarchy yet keep following it. Start records the
 * object's offset in the parent's space and then unparents it. Update and FixedUpdate, as their
 * flags allow, put it back at that offset with the parent's rotation and root scale. When the
 * parent is gone, it destroys itself through ObjectPoolController if DestroyIfParentDestroyed is
 * set.
 */
using UnityEngine;

public class Detach : MonoComponent
{
		Vector3 parentPosition;
		Transform parent;
		public bool DestroyIfParentDestroyed = true;
		public bool TrackInUpdate = true;
		public bool TrackInFixedUpdate = true;
		public bool TrackParentPosition = true;
		public bool TrackParentRotation = true;
		public bool MatchRootScale = true;
	
		void Start()
		{
				// The character is looked up and told about this Detach before unparenting, while
				// the object still has its parent.
				Character character = Helpers.GetComponentUpwards(this.gameObject, typeof(Character)) as Character;
				if (character)
					character.TrackDetach(this);
				this.parent = transform.parent;
				transform.parent = null;
				// Unparenting keeps the world position, so this stores the object's starting
				// offset in the parent's local space.
				parentPosition = parent.InverseTransformPoint(transform.position);
		}

		void FixedUpdate()
		{
				if (TrackInFixedUpdate) {
						DoTracking();
				}
		}
	
		void Update()
		{
				if (TrackInUpdate) {
						DoTracking();
				}
		}
	
		public void DoTracking()
		{
				// The object must have a parent when Start runs; a missing parent later means that
				// parent was destroyed.
				if (!parent) {
						if (DestroyIfParentDestroyed) {
								ObjectPoolController.Destroy(gameObject);
						}
						return;
				}
			
				if (TrackParentPosition) {
						// Non-kinematic bodies are placed through the transform directly, and
						// kinematic ones through MovePosition and MoveRotation.
						if (!this.rigidbody.isKinematic) {
								this.transform.position = (parent.TransformPoint(parentPosition));
						} else {
								this.rigidbody.MovePosition((parent.TransformPoint(parentPosition)));
						}
				}
				if (TrackParentRotation) {
						if (!this.rigidbody.isKinematic) {
								this.transform.rotation = parent.rotation;
						} else {
								this.rigidbody.MoveRotation(parent.rotation);
						}
				}
			
				if (MatchRootScale) {
						// Copies the parent's root scale into this object's local scale, which
						// equals its world scale because it has no parent.
						this.transform.localScale = parent.root.localScale;
				}
		}
}
