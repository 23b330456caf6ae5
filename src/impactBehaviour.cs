/*
 * Throws the driver ragdoll out of the car, either on a wall collision or when Space is pressed.
 * EjectDriver slows time, hides the HUD through CrashTestGameController.Instance, swaps the car
 * camera for a follow camera on the ragdoll's hips, and launches the ragdoll forward and upward at
 * a speed scaled by the car's speed. The first trigger entry passes the car's speed to the game
 * controller.
 */
using UnityEngine;

public class impactBehaviour : MonoBehaviour {

	public GameObject driver;
	public Character ejectedDriver;
	public Transform impactCamPivot;
	Vector3 wallPos;

	public CrashTestGameController GameController;

	bool driverEjected;

	public CameraFollow CamFol;

	/// <summary>
	/// Multiplies the car speed to give the ragdoll's launch speed.
	/// </summary>
	public float force_mult = 0.9f;

	void Start () {
		GameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<CrashTestGameController> ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space) && !driverEjected)
        {
        	EjectDriver ();
        }
	}

	/// <summary>
	/// Makes sure only the first trigger entry sets the controller's speed; later triggers keep
	/// that first value.
	/// </summary>
	bool speedHandedOver;

	public void OnCollisionEnter(Collision collision)
	{
		// EjectDriver sets driverEjected, so later wall hits and Space presses do not eject again.
		if (!driverEjected && collision.gameObject.tag == "wall")
		{
			EjectDriver();
		} 
	}

	void OnTriggerEnter()
	{
		if (!speedHandedOver) {
			CrashTestGameController.Instance.speed = GetComponent<RCC_CarControllerV3> ().speed;
			speedHandedOver = true;
		}
	}

	public void EjectDriver()
	{
		// Slows time to 0.4 for the ejection.
		Time.timeScale = 0.4f;

		CrashTestGameController.Instance.controls.SetActive (false);
        CrashTestGameController.Instance.dashboard.SetActive(false);
        CrashTestGameController.Instance.rangeSlider.SetActive(false);

        CrashTestGameController.Instance.pauseBtn.SetActive (false);

		driverEjected = true;

		this.GetComponent<CarManeken> ().Maneken.SetActive (false);

		// The camera swap happens only when an RCC_Camera is found; the ragdoll is launched either
		// way.
		if (FindObjectOfType<RCC_Camera>()) {
			FindObjectOfType<RCC_Camera>().cameraMode = RCC_Camera.CameraMode.TOP;
			FindObjectOfType<RCC_Camera>().gameObject.SetActive (false);
			CamFol.gameObject.SetActive (true);
			CamFol.target = ejectedDriver.hips.transform;
		}

		if (driver!=null) {
			driver.SetActive (false);
		}
		ejectedDriver.gameObject.SetActive (true);
		ejectedDriver.transform.parent = null;
		// Detaches the ragdoll from the car and moves it 5 units along world z.
		ejectedDriver.transform.position = new Vector3
			(ejectedDriver.transform.position.x, ejectedDriver.transform.position.y, ejectedDriver.transform.position.z+5);

		// Forward plus 0.7 up is not renormalized. With forward (0,0,1), speed 100 and multiplier
		// 0.9 this gives (0,0.7,1)×90 = (0,63,90).
		ejectedDriver.hips.velocity = (transform.forward.normalized
			+ new Vector3 (0, 0.7f, 0)) * GetComponent<RCC_CarControllerV3> ().speed * force_mult;

		CameraSlide.Instance.StartSlide(ejectedDriver.hips.transform);

	}
}
