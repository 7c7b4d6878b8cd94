/*
 * Rock held by an enemy. It swings around a pivot at 35 degrees per second until it has turned 90
 * degrees, unless rotation is turned off. An arrow hitting it while attached passes the hit to the
 * carrying parent; once detached, it sticks to the arrow and loses its rigidbody.
 */
using UnityEngine;

public class Rock : EnemyWeapon
{
	public GameObject mv_pivotPoint;
	private float mv_RotatedAngle = 0.0f;
	private Vector3 mv_RotationVector = new Vector3(0, 0, -1);

	private bool mv_bShouldRotate = true;


	void Start () {
		mv_PlayerHit = GameObject.FindGameObjectWithTag("Player").GetComponent<Shoot>();
	}

	void Update () {
		if(mv_bShouldRotate)
		{
			float fAngle = 35.0f * Time.deltaTime;
			transform.RotateAround(mv_pivotPoint.transform.position, mv_RotationVector, -fAngle);
			mv_RotatedAngle -= fAngle;
			
			// The angle accumulates negatively and clamps at -90, about 2.6 seconds after
			// starting.
			if (mv_RotatedAngle < -90.0f)
			{
				mv_RotatedAngle = -90.0f;
				mv_bShouldRotate = false;
			}
		}
	}

	public override void mf_ShouldRotate(bool bVal)
	{
		mv_bShouldRotate = bVal;
	}

	private void mf_HitPlayer()
	{ //already handled by collider attached to reflectableobject
	}

	public void mf_HitByArrow(arrow hittingArrow)
	{
		if (transform.parent != null) {
			hittingArrow.HitEnemi(transform.parent.gameObject);
		} else {
			gameObject.transform.parent = hittingArrow.gameObject.transform;
			Destroy(gameObject.rigidbody);
		}
	}
}
