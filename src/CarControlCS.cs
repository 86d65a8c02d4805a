/*
 * Drives a four-wheel WheelCollider car on each physics step. It moves the tire meshes to the
 * wheel poses, measures speed and gently caps it, and applies torque and steering. Input comes
 * either from on-screen buttons and touches or from CnControls axes, and engine pitch is set from
 * gear bands. The mobileInput flag picks the path: GUIButtonControl and DriveMobile return at once
 * when it is off, and Drive returns when it is on. The button handlers only store input values,
 * which GUIButtonControl reads on the next FixedUpdate.
 */
using UnityEngine;
using UnityEngine.UI;


using CnControls;

[RequireComponent (typeof(AudioSource))]
[RequireComponent (typeof(Rigidbody))]
public class CarControlCS : MonoBehaviour {

	/// <summary>
	/// Indices 0 and 1 are the steered wheels, and all four get motor torque. Both arrays must hold
	/// four entries in matching order.
	/// </summary>
	public WheelCollider[] wheels = new WheelCollider[4];
	public GameObject[] tires = new GameObject[4];
	public Vector3 centerOfGravity;
	public float   maxTorque 			 = 1000;
	public float   maxReverseSpeed 		 =   50;
	public float   handBrakeTorque		 =  500;
	public float   maxSpeed 			 =  150;
	public float   maxSteer;
	public float   slowSpeedSteer;
	public bool    mobileInput;
	/// <summary>
	/// Speed thresholds in ascending order. EngineAudio treats each one as the top of a gear band.
	/// </summary>
	public float[] GearRatio;

	private int throttleInput;
	private int steerInput;


	private bool  reversing;
	public float currentSpeed;
	private int   gear;
	public float   originalMaxSpeed;

    float VerticalInput;
    float HorizontalInput;
    float BrakeInput;






    void Start () {
		GetComponent<Rigidbody>().centerOfMass = centerOfGravity;
	}
	

	void FixedUpdate()
    {
     
        // Order matters here. Speed is measured before any input is applied, and DriveMobile runs
        // after GUIButtonControl, so touch values replace button values within the same step.
        AllignWheels ();
		CalculateAndCapSpeed ();
		GUIButtonControl ();
		DriveMobile ();
		Drive ();
		EngineAudio ();
       


    }

    void AllignWheels()
	{
		for (int i = 0; i < 4; i++) {

			Quaternion quat;
			Vector3    position; 

			wheels [i].GetWorldPose (out position,out quat);

            tires[i].transform.position = position;
            tires[i].transform.rotation = quat;
        }
	}

	void CalculateAndCapSpeed()
	{
		// Speed is the velocity magnitude times a fixed factor, so 10 units/s gives about 22.37.
		// maxSpeed and maxReverseSpeed are compared in these same scaled units.
		currentSpeed = GetComponent<Rigidbody> ().velocity.magnitude * 2.2369363f;

		Vector3 localVel = transform.InverseTransformDirection (GetComponent<Rigidbody> ().velocity);

		// Instead of clamping, each step over a limit keeps 99% of the velocity, so the car slows
		// gradually while it stays above the cap. The reverse check uses the local forward
		// component.
		if (currentSpeed > maxSpeed || (localVel.z*2.2369363f) < -maxReverseSpeed) {
			GetComponent<Rigidbody> ().velocity *= 0.99f;
		}

		if (localVel.z < -0.1f) {
			reversing = true;
		} else {
			reversing = false;
		}
	}

	void GUIButtonControl()
	{
		if (!mobileInput) {
			return;
		}

		wheels [0].motorTorque = maxTorque * VerticalInput;
		wheels [1].motorTorque = maxTorque * VerticalInput;
		wheels [2].motorTorque = maxTorque * VerticalInput;
		wheels [3].motorTorque = maxTorque * VerticalInput;

		wheels [0].steerAngle = maxSteer * HorizontalInput;
		wheels [1].steerAngle = maxSteer * HorizontalInput;
	}

	void DriveMobile()
	{

		if (mobileInput == false) {
			return;
		}

        foreach (Touch touch in Input.touches) {
			// Four screen columns from the left: steer left, steer right, reverse, accelerate.
			int column = (int)(touch.position.x * 4 / Screen.width);
			// Only a Stationary touch sets an input and only an Ended touch resets it, so a moving
			// finger leaves the previous value in place.
			if (touch.phase == TouchPhase.Stationary && column == 3) {
				throttleInput = 1;
			} else if (touch.phase == TouchPhase.Ended) {
				throttleInput = 0;
			}
			if (touch.phase == TouchPhase.Stationary && column == 2) {
				throttleInput = -1;
			} else if (touch.phase == TouchPhase.Ended) {
				throttleInput = 0;
			}


			if (touch.phase == TouchPhase.Stationary && column == 0) {
				steerInput = -1;
			} else if (touch.phase == TouchPhase.Ended) {
				steerInput = 0;
			}

			if (touch.phase == TouchPhase.Stationary && column == 1) {
				steerInput = 1;
			} else if (touch.phase == TouchPhase.Ended) {
				steerInput = 0;
			}

            // Wheels are written inside the loop, so with several touches the last one processed
            // wins. With no touches nothing is written and the earlier values stay.
            wheels [0].steerAngle = maxSteer * steerInput;
			wheels [1].steerAngle = maxSteer * steerInput;


			
			wheels [0].motorTorque = maxTorque * throttleInput;
			wheels [1].motorTorque = maxTorque * throttleInput;
			wheels [2].motorTorque = maxTorque * throttleInput;
			wheels [3].motorTorque = maxTorque * throttleInput;

		}
	}

    /// <summary>
    /// Drive applies forces each step when mobileInput is off; when it is on, GUIButtonControl applies
    /// the on-screen buttons and DriveMobile then overrides them for each touch. The handbrake exists
    /// only on this path.
    /// </summary>
    private void Drive()
    {
        if (mobileInput == true)
        {
            return;
        }



        wheels[0].motorTorque = maxTorque * CnInputManager.GetAxis("Vertical");
        wheels[1].motorTorque = maxTorque * CnInputManager.GetAxis("Vertical");
        wheels[2].motorTorque = maxTorque * CnInputManager.GetAxis("Vertical");
        wheels[3].motorTorque = maxTorque * CnInputManager.GetAxis("Vertical");

        wheels[0].steerAngle = maxSteer * CnInputManager.GetAxis("Horizontal");
        wheels[1].steerAngle = maxSteer * CnInputManager.GetAxis("Horizontal");
        if (Input.GetButton("Jump"))
        {
            wheels[0].brakeTorque = handBrakeTorque;
            wheels[1].brakeTorque = handBrakeTorque;
            wheels[2].brakeTorque = handBrakeTorque;
            wheels[3].brakeTorque = handBrakeTorque;
        }
        else
        {
            wheels[0].brakeTorque = 0;
            wheels[1].brakeTorque = 0;
            wheels[2].brakeTorque = 0;
            wheels[3].brakeTorque = 0;
        }
    }

    void EngineAudio(){
		
		// Walks the ascending ratios and stops at the first one above currentSpeed, so pitch comes
		// from the last band that speed has passed. With ratios 20, 40, 60 and speed 30, i=0 gives
		// (30-0)/(20-0)+0.8 = 2.3, then 40 > 30 breaks the loop. Below the first ratio, nothing
		// changes.
		for(int i= 0; i< GearRatio.Length; i++){
			if(GearRatio[i] > currentSpeed)
				break;
			float minRatio = 0;
			float maxRatio = 0;
			if (i == 0){
				minRatio = 0;
			}
			else{
				minRatio = GearRatio[i-1];
			}
			maxRatio = GearRatio[i];
			
			float enginePitch = ((currentSpeed-minRatio) / (maxRatio-minRatio))+ 0.8f;
			GetComponent<AudioSource>().pitch = enginePitch;
			gear = i;
		}
	}

    /// <summary>
    /// UI button handlers: passing true on press sets the axis to full, and false resets it to 0.
    /// </summary>
    public void Accelerate(bool acc)
    {
        Debug.Log("go");
        if (acc)
        {
            VerticalInput = 1;

        }
        else
        {
            VerticalInput = 0;
        }
    }

    public void DownAccelerate(bool acc)
    {
        Debug.Log("down");
        if (acc)
        {
            VerticalInput = -1;
        }
        else
        {
            VerticalInput = 0;
        }
    }

    public void RightMove(bool turn)
    {
        Debug.Log("right");
        if (turn)
        {
            HorizontalInput = 1;

        }
        else
        {
            HorizontalInput = 0;
        }
    }

    public void LeftMove(bool turn)
    {
        Debug.Log("lef");
        if (turn)
        {
            HorizontalInput = -1;
        }
        else
        {
            HorizontalInput = 0;
        }
    }


}
