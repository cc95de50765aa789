/*
 * Makes a doll picture wander left and right within a band around the position it had at Awake.
 * FixedUpdate counts physics time and, after each random wait, calls DoActive to pick a horizontal
 * target and a speed that reaches it within the next wait. It then steps toward the target until
 * arrival or the band edge, mirroring the picture to face the direction of travel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 娃娃物件.
/// </summary>
public class BuildDollObj : MonoBehaviour 
{
	ImageDollData	Data;
	/// <summary>
	/// 移動範圍(+-  pixel).
	/// </summary>
	public float	MoveRange = 30f;
	public RawImage DollPic;
	public Text		DollName;
	public Image	Status;
	public Button	DEvent;
	public Vector3	MainPoint;
	private Vector3	NextPoint;
	
	/// <summary>
	/// 再活動前等待時間.
	/// </summary>
	private float	NextActiveTime;
	private float	WaitTime = 4;
	private float 	DuringTime = 4 ;
	private float	dTime;
	
	private bool	StopMove;
	private float Vx;
	private float Vy;
	private float Vz;
	private Vector3	speed;
	
	private int		faceTo = 1;// 朝向 -1 左 1右
	//---------------------------------------------
	private void Awake()
	{
		// MainPoint is captured once here and is the centre of the ±MoveRange band that both
		// DoActive and FixedUpdate measure against.
		MainPoint = gameObject.transform.localPosition;
		if ( DEvent != null )
		{
			DEvent.onClick.AddListener(Event_Click);
		}
	}
	//------------------------------
	public void Init()
	{
		gameObject.SetActive(true);
	}
	public void SetEventShow(byte iEvent)
	{
		Status.gameObject.SetActive(false);
		Status.LoadSprite(string.Empty);
	}
	//------------------------------
	private void Event_Click()
	{
		Status.gameObject.SetActive(false);
	}
	//---------------------------------------
	/// <summary>
	/// 逐步移動.
	/// </summary>
	void FixedUpdate () 
	{
		if( !StopMove )
		{
			// This runs once per physics step. Speed is in units per second, so it is scaled by
			// the physics step length.
			transform.localPosition += speed * Time.fixedDeltaTime;
			if (Mathf.Abs( transform.localPosition.x - MainPoint.x ) >= MoveRange)
			{
				StopMove = true;
			}
			if( Vector3.Distance(NextPoint,transform.localPosition) <= Mathf.Abs(speed.x) * Time.fixedDeltaTime)
			{
				StopMove = true;
			}
			if ( faceTo < 0)
			{
				DollPic.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);		
			}
			else
			{
				DollPic.gameObject.transform.localRotation = Quaternion.Euler( Vector3.up * 180);		
			}

		}
		if( dTime > NextActiveTime)
		{
			dTime = 0;
			// The new wait is set before DoActive runs because DoActive divides the move by it.
			// For example, a wait of 6 s and a move of 45 give a speed of 7.5 per second, so the
			// doll arrives as the wait ends.
			NextActiveTime = WaitTime +  UnityEngine.Random.Range(0, DuringTime);
			DoActive();
		}
		else
		{
			dTime += Time.fixedDeltaTime;
		}
	}
	//------------------
	/// <summary>
	/// 計算路徑.
	/// </summary>
	void DoActive()
	{
		//取得距離兩邊可走多遠
		float LeftPoint = Mathf.Abs( MainPoint.x - MoveRange - transform.localPosition.x );
		float RightPoint = Mathf.Abs( MainPoint.x         + MoveRange - transform.localPosition.x );

		// Integer Range excludes its upper bound, so the step is one of -60, -45 … 60. A zero step
		// returns early and leaves StopMove as it was.
		int NextMove = UnityEngine.Random.Range(-4, 5)  * 15;
		if( NextMove ==0)
		{
			return;
		}

		// A step that would pass the band edge on its own side is reversed. With centre 0, range
		// 30 and x at -20, only 10 remains to the left, so -30 becomes +30.
		if( NextMove < 0 && Mathf.Abs(NextMove) >LeftPoint )
		{
			NextMove = -1*NextMove;
		}
		else if( NextMove > 0 &&Mathf.Abs(NextMove) >RightPoint )
		{
			NextMove = -1*NextMove;
		}

		NextPoint =   transform.localPosition + Vector3.right * NextMove;
		faceTo = NextMove>0?1:-1;
		
		Vx = NextMove /NextActiveTime;
		Vy = 0;
		speed = new Vector3(Vx,Vy,Vz);
		StopMove = false;
	}
}
