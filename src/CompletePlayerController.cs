/*
 * Moves a 2D rigidbody by applying, on each physics step, a force from the horizontal and vertical
 * input axes scaled by speed.
 */
using UnityEngine;

public class CompletePlayerController : MonoBehaviour {
	public float speed;
	private Rigidbody2D rb2d;
	// Use this for initialization
	void Start () {
		rb2d = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		float moveHorizontal = Input.GetAxis ("Horizontal");
		float moveVertical = Input.GetAxis ("Vertical");

		Vector2 movement = new Vector2 (moveHorizontal, moveVertical);
		// The force adds to the velocity each step; for example, full right input with speed 10
		// pushes (10, 0) every step. A Rigidbody2D must be on the same object, or rb2d stays null.
		rb2d.AddForce (movement*speed);
	}
}
