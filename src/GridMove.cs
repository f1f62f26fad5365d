/*
 * Moves the object one grid cell at a time from axis input. Start runs as an endless coroutine: it
 * waits for nonzero input, faces the input direction, snaps to whole coordinates plus one gridSize
 * step per nonzero axis, and lerps there over frames. GetAxes fills the shared input field.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GridMove : MonoBehaviour
{
	public float walkSpeed = 1f;
	public float runSpeed = 2f;
	public int gridSize = 1;
	public Orientation gridOrientation = Orientation.Horizontal;
	public bool allowDiagonals = false;
	public bool correctDiagonalSpeed = true;
	
	Vector2 input;
	
	public virtual IEnumerator Start()
	{
		Transform myTransform = transform;
		Vector3 startPosition;
		Vector3 endPosition;
		float t;
		float factor = 0f;
		float moveSpeed = walkSpeed;
		
		while(true)
		{
			// Take player input
			while(input == Vector2.zero)
			{
				GetAxes();
				factor = 0;
				
				yield return null;
			}
			
			transform.forward = Vector3.Normalize(new Vector3(
				Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
			
			startPosition = myTransform.position;
			
			// Rounding first keeps the object on whole coordinates, and Math.Sign turns any
			// nonzero input into one full cell, so from x 2.0 with input x 0.6 and gridSize 1 the
			// target is x 3.
			endPosition = gridOrientation == Orientation.Horizontal ?
				// xz plane
				new Vector3(Mathf.Round(myTransform.position.x), 0, Mathf.Round(myTransform.position.z)) +
				new Vector3(Math.Sign(input.x) * gridSize, 0, Math.Sign(input.y) * gridSize)
				:
				// xy plane
				new Vector3(Mathf.Round(myTransform.position.x), Mathf.Round(myTransform.position.y), 0) +
				new Vector3(Math.Sign(input.x) * gridSize, Math.Sign(input.y) * gridSize, 0);
			
			t = factor;
			while(t < 1f)
			{
				// Progress grows by moveSpeed/gridSize per second, slowed by 0.7071 on diagonals,
				// so at walkSpeed 1 and gridSize 1 a diagonal step takes about 1.41 s.
				t += Time.deltaTime * (moveSpeed / gridSize) * (correctDiagonalSpeed && input.x != 0 && input.y != 0f ? .7071f : 1f);
				
				myTransform.position = Vector3.Lerp(startPosition, endPosition, t);
				
				yield return null;
			}
			
			// The overshoot past 1 starts the next step if input continues, keeping a steady pace;
			// the idle loop resets it to 0.
			factor = t - 1f;
			
			// Reset for the next loop
			GetAxes();
		}
	}
		
	public virtual void GetAxes()
	{
		input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		
		// Only allow cardinal directions if allowDiagonals is false.
		if(!allowDiagonals) 
			{
			// With diagonals off the weaker axis is zeroed, and on a tie x is dropped, so (0.5,
			// 0.5) becomes (0, 0.5).
			if(Mathf.Abs(input.x) > Mathf.Abs(input.y))
				input.y = 0;
			else
				input.x = 0;
		}
	}
}

public enum Orientation { Horizontal, Vertical }
