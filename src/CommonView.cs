/*
 * Holds the default head icon that CommonUI exposes as HeadIcon.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonView : MonoBehaviour
{
	[Header("預設頭圖")]
	public RawImage ic_HeadIcon;
}
