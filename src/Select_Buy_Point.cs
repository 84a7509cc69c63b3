/*
 * Sends this object's buy_number to the main camera as a Buy_Point message when selected.
 */
using System;
using UnityEngine;

[Serializable]
public class Select_Buy_Point : MonoBehaviour
{
	public int buy_number;

	public virtual void Check_Selected_Buy_Point()
	{
		Camera.main.SendMessage("Buy_Point", buy_number, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Main()
	{
	}
}
