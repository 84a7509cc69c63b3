using System;
using UnityEngine;

[Serializable]
public class SimpleMove : MonoBehaviour
{
	public float speed;

	public float jumpSpeed;

	public float gravity;

	private Vector3 moveDirection;

	public SimpleMove()
	{
		speed = 6f;
		jumpSpeed = 8f;
		gravity = 20f;
		moveDirection = Vector3.zero;
	}

	public virtual void Update()
	{
		// The component is looked up every frame, and a missing CharacterController makes the Move
		// call below throw.
		CharacterController characterController = (CharacterController)GetComponent(typeof(CharacterController));
		// The vertical speed carries over from the last frame until the character is on the ground.
		float verticalSpeed = characterController.isGrounded ? 0f : moveDirection.y;
		moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
		// Converts stick input from local to world space, so "forward" follows the object's facing
		// rather than the world axis.
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection *= speed;
		moveDirection.y = verticalSpeed - gravity * Time.deltaTime;
		if (Input.GetButton("Jump"))
		{
			// Sets the upward speed while the button is held; once it is released, gravity brings
			// the character back down.
			moveDirection.y = jumpSpeed;
		}
		characterController.Move(moveDirection * Time.deltaTime);
	}

	public virtual void Main()
	{
	}
}
