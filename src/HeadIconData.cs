using UnityEngine;


/// <summary>
/// Holds only an ID set per object. It has no behaviour of its own.
/// </summary>
public class HeadIconData : MonoBehaviour
{
    public ushort m_ID;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
