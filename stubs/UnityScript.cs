// Stand-in for UnityScript's runtime library: the one builtin that the scripts call.
namespace UnityScript.Lang
{
	public static class UnityBuiltins
	{
		public static int parseInt(float value) => (int)value;
	}
}
