/*
 * Holds a ball's hole, out-of-bounds and score state. It forwards every collision and trigger
 * contact to the static TwoPlayer.twoPlayer instance, which must be assigned beforehand.
 */
using UnityEngine;

public class ballAttributes : MonoBehaviour {
	public bool isInHole;
	public bool isOB;
	public bool scored = false;
	public bool startedHole = false;
	public int holeScore = 0;
	public int totalScore = 0;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	public void OnCollisionEnter(Collision collision){
	
			TwoPlayer.twoPlayer.checkCollision (collision);
		
		
	}
	public void OnTriggerEnter (Collider other) {
		TwoPlayer.twoPlayer.checkTriggerEnter (other);
		
	}
}
