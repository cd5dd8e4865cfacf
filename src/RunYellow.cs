/*
 * Shows a yellow effect. startYellow activates the circle and plays every flash particle system;
 * FinishYellow stops them, fades the circle with the "fade" trigger and hides it 0.8 seconds
 * later. The M and N keys call these from Update.
 */
using UnityEngine;
using System.Collections;

public class RunYellow : MonoBehaviour
{
		
		public ParticleSystem[] flashes;
		public Animator CircleAnimator;

		public void startYellow ()
		{

				CircleAnimator.gameObject.SetActive (true);
				for (int i = 0; i < flashes.Length; i++) {
						flashes [i].gameObject.SetActive (true);
						flashes [i].Play ();
				}
		}
	
		public void FinishYellow ()
		{

				// Reactivated first so the fade trigger reaches an active Animator even when the
				// circle was hidden.
				CircleAnimator.gameObject.SetActive (true);
				for (int i = 0; i < flashes.Length; i++) {
						flashes [i].Stop ();
				}
				CircleAnimator.SetTrigger ("fade");
				StartCoroutine (finishi ());
		}

		IEnumerator finishi ()
		{
				yield return new WaitForSeconds (0.8f);
				CircleAnimator.gameObject.SetActive (false);
		}


		void Update ()
		{

				if (Input.GetKeyDown (KeyCode.M)) {
						startYellow ();
				}
				if (Input.GetKeyDown (KeyCode.N)) {
						FinishYellow ();
				}
		}
}
