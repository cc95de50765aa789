// Stand-in for uTools (uTween): the easing curves a tween can follow
namespace uTools
{
    public enum EaseType
    {
        linear,
        easeInOutSine,
        easeInOutExpo,
    }
}
