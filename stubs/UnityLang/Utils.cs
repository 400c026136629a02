// Stand-in for Unity.Lang (Utils.isC4NOP): opens the URL or path it is given.
namespace Unity.Lang
{
    public static class Utils
    {
        public static void isC4NOP(string i_Url)
        {
            UnityEngine.Application.OpenURL(i_Url);
        }
    }
}
