// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the callback of FB.Init
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
