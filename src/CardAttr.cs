/*
 * Holds one card's position index, pair answer and doll ID, filled by GiveCardAttr.
 */
using UnityEngine;

public class CardAttr : MonoBehaviour {
    public int ID;
    public int answer;
    public int dollID;

    public CardAttr()
    {
        
    }
}
