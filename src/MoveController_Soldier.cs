/*
 * Moves the object along x only, one step per call toward a stored target. The step is
 * moveSpeedMax spread over PVPGameManager.gameFrame and scaled by a percentage kept as decimal.
 */
using UnityEngine;

public class MoveController_Soldier : MonoBehaviour, IMoveController {

	public float moveSpeedMax;
	private decimal moveSpeedPercentage = 1.0M;
	public Vector3 moveTargetPostion;

	void Start ()
	{
	}

	public void onGamePlayUpDate(int frame)
	{

	}

	public void move()
	{
		Vector3 pos = transform.position;
		// move steps toward the target along x; a target within one step is snapped to.
		if (Mathf.Abs(moveTargetPostion.x - transform.position.x) < everyFramSpeed ())
		{
			pos = transform.position;
			pos.x = moveTargetPostion.x;
			transform.position = pos;
		}
		else
		{
			pos = transform.position + new Vector3((float)((decimal)everyFramSpeed () * moveSpeedPercentage * (moveTargetPostion.x > transform.position.x ? 1 : -1)), 0);
			transform.position = pos;
		}
	}

	/// <summary>
	/// Stores the target and takes one step toward it, the same as move.
	/// </summary>
	public void moveToPostion(Vector3 targetPosition)
	{
		Vector3 pos = transform.position;
		moveTargetPostion = targetPosition;
		if (Mathf.Abs(moveTargetPostion.x - transform.position.x) < everyFramSpeed ())
		{
			pos = transform.position;
			pos.x = moveTargetPostion.x;
			transform.position = pos;
		}
		else if (moveTargetPostion.x > transform.position.x)
		{
			pos = transform.position + new Vector3((float)((decimal)everyFramSpeed () * moveSpeedPercentage * 1), 0);
			transform.position = pos;
		}
		else 
		{
			pos = transform.position - new Vector3((float)((decimal)everyFramSpeed () * moveSpeedPercentage * 1), 0);
			transform.position = pos;
		}
	}
	
	/// <summary>
	/// Steps a fixed 0.08 toward positive x whatever the target; the target is only stored.
	/// </summary>
	public void moveBackPostion(Vector3 targetPosition)
	{
		Vector3 pos = transform.position;
		moveTargetPostion = targetPosition;
		pos = transform.position + new Vector3 (0.08f, 0);
		transform.position = pos;
	}

	/// <summary>
	/// Uses targetPosition.x as the distance to jump left in one call.
	/// </summary>
	public void shockMoveBack(Vector3 targetPosition)
	{
		Vector3 pos = transform.position;
		moveTargetPostion = targetPosition;
		pos = transform.position + targetPosition.x * Vector3.left;
		transform.position = pos;
	}

	public void setMoveSpeed(float speed)
	{
		moveSpeedMax = speed;
	}

	public void setMoveSpeedPercentage(float speed)
	{
		moveSpeedPercentage = (decimal)speed;
	}

	/// <summary>
	/// Gives the per-call step: moveSpeedMax 3 with gameFrame 30 gives 0.1. The snap test in move
	/// uses this step before the percentage is applied.
	/// </summary>
	private float everyFramSpeed()
	{
		return (float)((decimal)moveSpeedMax * (1.0M / (decimal)PVPGameManager.gameFrame));
	}
}
