/*
 * Holds the text, input, button and press-trigger references that ExchangeUI wires for the diamond
 * exchange window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UI_Exchange : MonoBehaviour
{
	public Text Diamond;
	public Text MoneyValue;
	public InputField InputMsg;

	public Button Btn_Add;
	public PointerPressEventTrigger ic_Add_PressEvent;

	public Button Btn_Dec;
	public PointerPressEventTrigger ic_Dec_PressEvent;

	public Button Btn_Change;
	public Button Btn_Cancel;
	public Button Btn_Space;
}
