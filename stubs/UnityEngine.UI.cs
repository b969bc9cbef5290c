// Stand-in for Unity's UI and Ads modules: only what the game's code reaches.
namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text;
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}
}

namespace UnityEngine.Advertisements {

	// the game's code names this namespace and calls nothing in it
	public static class Advertisement {
	}
}
