// Stand-in for the engine's store login interface (UnityEngine.Store): types only, nothing calls them.
namespace UnityEngine.Store
{
	public interface ILoginListener
	{
		void OnInitialized();
		void OnInitializeFailed(string message);
		void OnLogin(UserInfo userInfo);
		void OnLoginFailed(string message);
	}

	public class UserInfo
	{
	}
}
