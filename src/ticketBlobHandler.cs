/*
 * Activates the children one by one, 0.2 s apart: with three children, at 0, 0.2 and 0.4 s.
 */
using UnityEngine;
using System.Collections;

public class ticketBlobHandler : MonoBehaviour {

	public void ticketsShow(){
		StartCoroutine(numerateTickets());
	}

	IEnumerator numerateTickets(){
		int childs = gameObject.transform.childCount;
		for (int i = 0; i< childs;i++){
			gameObject.transform.GetChild(i).gameObject.SetActive(true);
			yield return new WaitForSeconds(0.2f);
		}

	}
}
