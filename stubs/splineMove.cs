// Stand-in for the Simple Waypoint System asset's splineMove: the game's code only enables it.
namespace SWS {

	public class splineMove : UnityEngine.MonoBehaviour {
	}
}
