#if UNITY_2017 || UNITY_2018
using UnityEngine;
using UnityEngine.Playables;

namespace Spine.Unity.Playables {
	public delegate void SpineEventDelegate (Spine.Event e);
}
#endif
