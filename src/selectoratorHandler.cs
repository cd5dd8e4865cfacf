/*
 * Shows a selection state by tinting a tk2dSprite: Start caches the sprite, sets the selectorator
 * tag and makes the sprite invisible. Show picks a colour per SelectionColor; green also raises
 * the sorting order and adds one moveSign child at local (0,8,0), while clear and red destroy all
 * children.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public class selectoratorHandler : MonoBehaviour
{
	private tk2dSprite sp;

	public enum SelectionColor
	{
		clear,
		yellow,
		green,
		red
	}

	// Use this for initialization
	void Start ()
	{
		sp = GetComponent <tk2dSprite>();
		transform.tag = "selectorator";
		sp.color = Color.clear;

	}

	public void Show (SelectionColor type)
	{
		// Show may run before Start, so the sprite is fetched on demand.
		if(sp==null)
			Start();
		if(type == SelectionColor.clear)
		{
			sp.color = Color.clear;
			foreach(Transform t in transform)
			{
				GameObject.Destroy(t.gameObject);
			}
		}
		if(type == SelectionColor.yellow)
			sp.color = new Color(1,.95f,0,.57f);
		if(type == SelectionColor.green)
		{
			sp.color = new Color(.5f,1f,.1f,.57f);

			sp.SortingOrder = 3;
			if(transform.childCount == 0)
			{
				GameObject g = Instantiate(Resources.Load("moveSign"))as GameObject;
				g.transform.parent = transform;
				g.transform.localPosition = new Vector3(0,8,0);
			}


		}
		if(type == SelectionColor.red)
		{

			foreach(Transform t in transform)
			{
				GameObject.Destroy(t.gameObject);
			}
			sp.color = new Color(.2f,.2f,.2f,.57f);
		}
	}
}
