/*
 * Tracks idle and total workers in a persistent singleton and shows them as idle/max text, for
 * example 1/3. setWorkForWorker takes one idle worker without going below zero, and finishWork
 * gives one back. newWorkerAccepted raises both counts by one, while buyNewWorker only sends the
 * request. Every change except setWorkers refreshes the text.
 */
using UnityEngine;

public class WorkerManager : MonoBehaviour
{

	public int maxWorkers;
	public int idleWorkers;
	private static WorkerManager instance;
	public GameObject workerText;
	
	void Awake ()
	{
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
		else if (instance != this) {
			Destroy (gameObject);
		}
	}
	
	public static WorkerManager Instance {
		get {
			return instance ?? (instance = GameObject.Find ("GameManager").GetComponent<WorkerManager> ());
		}
	}

	public int howManyIdleWorker(){
		return idleWorkers;
	}

	public int howManyWorkers(){
		return maxWorkers;
	}

	public void setWorkers(int max){
		maxWorkers = max;
	}

	public void setWorkersCondition(int idles){
		idleWorkers = idles;
		updateUI ();
	}

	/// <summary>
	/// Price of the next worker by the current total: 2 costs 500, 3 costs 1500 and 4 costs 4000; 5
	/// or any other count returns -1.
	/// </summary>
	public int getGoldForBuy(){
		switch (maxWorkers) {
		case 2:
			return 500;

		case 3:
			return 1500;
			
		case 4:
			return 4000;
			
		case 5:
			return -1;

		default:
			return -1;
			
		}

	}

	public void setWorkForWorker(){
		if (idleWorkers > 0) {
			idleWorkers--;
		}
		updateUI ();
	}

	public void finishWork(){
		idleWorkers++;
		updateUI ();
	}

	public void buyNewWorker(){
			WebServiceUtil.sendBuyWorker (GameManager.Instance);
	}
		

	public void newWorkerAccepted(){

		maxWorkers ++;
		idleWorkers ++;
		switch (maxWorkers) {
		case 3:
			break;
						
		case 4:
			break;
						
		case 5:
			break;
					
		}
		updateUI ();
	}

	public void updateUI(){
		workerText.GetComponent<tk2dTextMesh> ().text = idleWorkers + "/" + maxWorkers;
	}

}
