// Stand-in for the Unity engine (UnityEngine.SceneManagement): the namespace the scripts import; no scenes here.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}
}
