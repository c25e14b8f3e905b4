// Engine stand-in: Behaviour — a component that can be enabled and disabled (OnEnable/OnDisable on change).
using System;

namespace UnityEngine {
	public class Behaviour : Component {
		[NonSerialized] internal bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				Runtime.Refresh(this);
			}
		}
	}
}
