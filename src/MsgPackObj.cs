/*
 * Plain data holder with three public fields: a string array, an int and a double.
 */
using UnityEngine;

public class MsgPackObj  {

	public string[] message;
	public int title;
	public double number;
	
}
