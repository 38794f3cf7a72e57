/*
 * Orbits the camera around the player ship using mouse movement scaled by the "control" player
 * preference, and keeps pitch inside yMinLimit..yMaxLimit. Until a target exists, each LateUpdate
 * takes it from cam_con's ship_con.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbit : MonoBehaviour {

	public Transform target;
	public float distance;
	public float xSpeed;
	public float ySpeed;
	
	public int yMinLimit;
	public int yMaxLimit;
	
	/// <summary>
	/// Yaw and pitch in degrees, seeded from the starting rotation.
	/// </summary>
	private float x = 0f;
	private float y = 0f;
	
	public cam_con cam_con;
    

	public MouseOrbit () {
        distance = 10.0f;
        xSpeed = 250.0f; 
        ySpeed = 120.0f;

        yMinLimit = -20; 
        yMaxLimit = 80;
	}

	public virtual void Start ()
	{
		cam_con = (cam_con)gameObject.GetComponent("cam_con");

		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
	
	public virtual void LateUpdate ()
	{
        if (target)
        {
            // PlayerPrefs.GetFloat returns 0 for a missing key, so without a saved "control" value
            // the camera never turns.
            x += Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * PlayerPrefs.GetFloat("control");
            y -= Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * PlayerPrefs.GetFloat("control");

            y = ClampAngle(y, yMinLimit, yMaxLimit);

            //position衡量视角的高度
            var rotation = Quaternion.Euler(y, x, 0);
            // The pivot uses the target's x and z at a fixed height of 3, ignoring the target's
            // height.
            var position = rotation * new Vector3(0.0f, 0.0f, -distance) + new Vector3(target.position.x, 3, target.position.z);
            transform.rotation = rotation;
            transform.position = position;
        }
        else
        {
            if (cam_con.ship_con)
                target = cam_con.ship_con.transform;
        }
	}
	
	/// <summary>
	/// Wraps once by 360 before clamping; for example, -370 becomes -10, which fits within -20..80.
	/// </summary>
	public static float ClampAngle ( float angle ,float min, float max){
		if (angle < -360)angle += 360;
		if (angle > 360)angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

    public virtual void Main()
    {
    }
}
