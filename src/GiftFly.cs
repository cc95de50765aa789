/*
 * Throws a gift icon toward TargetObj in a short arc. Play leaves an empty object at the start
 * point, moves the icon under TargetObj's parent and sets its speed. FixedUpdate then moves and
 * shrinks the icon each physics step until it starts to fall. At that point it spawns TargetObj's
 * child kind - 1 and destroys the icon, the empty object and the spawned effect after delays.
 */
using UnityEngine;

public class GiftFly : MonoBehaviour
{
    public string EffName;
    public byte EffSec;
    public byte EffType;
    private GameObject flyObj;
    public GameObject TargetObj;
    public int kind;
    public float FlyTime = .5f;
    float Vx, Vy, Vz;
    Vector3 speed;
    Vector3 Gravity;
    public float g = -9.8f / 2;
    bool InDestory = false;

    bool IsPlay = false;
    float dTime = 0;
    public void Play()
    {
        IsPlay = true;
        flyObj = new GameObject();
        flyObj.transform.SetParent(transform.parent);
        flyObj.transform.position = transform.position;
        transform.SetParent(TargetObj.transform.parent);
        Vx = (TargetObj.transform.position.x - transform.position.x) / FlyTime;
        // Speed in x keeps its sign, so the icon covers the x distance in FlyTime. The y and z
        // speeds use absolute values, so the icon always starts upward.
        Vy = Mathf.Abs(TargetObj.transform.position.y - transform.position.y) / FlyTime;
        Vz = Mathf.Abs(TargetObj.transform.position.z - transform.position.z) / FlyTime;
        speed = new Vector3(Vx, Vy, Vz);
        Gravity = Vector3.zero;
    }

    float addY = 0;
    private void FixedUpdate()
    {
        if (InDestory)
            return;
        if (!IsPlay)
            return;
        // addY holds the previous step's local y, and zero means no step has run yet. A y lower
        // than that of the last step means the arc has peaked.
        if (addY != 0)
        {
            if (addY > transform.localPosition.y)
            {
                InDestory = true;
                GameObject clone = Instantiate(TargetObj.transform.GetChild(kind - 1).gameObject);
                clone.transform.SetParent(gameObject.transform.parent);
                clone.transform.localPosition = gameObject.transform.localPosition;
                clone.transform.localScale = gameObject.transform.localScale;
                clone.gameObject.SetActive(true);
                TargetObj = null;
                Destroy(flyObj, .5f);
                Destroy(gameObject, .5f);
                Destroy(clone, 1.5f);
                return;
            }
        }//走到最低爆破

        addY = transform.localPosition.y;//保存Y值

        transform.SetParent(TargetObj.transform.parent);

        // Gravity grows with elapsed time, so the downward pull speeds up until it overtakes the
        // upward speed.
        Gravity.y = g * (dTime += Time.fixedDeltaTime);
        if (dTime <= 1)
        {
            // Scale falls from 1 at launch to 0.3 after one second, for example 0.65 at half a
            // second.
            transform.localScale = Vector3.one * .3f + Vector3.one * .7f * (1 - dTime);
        }
        else
            transform.localScale = Vector3.one * .3f;

        transform.Translate(speed * Time.fixedDeltaTime);
        transform.Translate(Gravity * Time.fixedDeltaTime);
    }
}
