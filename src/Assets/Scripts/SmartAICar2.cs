using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AI car that follows a waypoint group, shifts gears from wheel rpm, and steers away from
/// obstacles found by fixed rays and an optional eyecam.
/// </summary>
public class SmartAICar2 : MonoBehaviour {
	
	public int viewAngle = 50;						//PROPERTY TO SET VIEWING ANGLE OF THE EYECAM
	public float viewDistance = 75;					//PROPERTY TO SET VIEWING DISTANCE OF THE EYECAM
	public float eyeCamHeight = 10;					//PROPERTY TO SET HEIGHT OF THE EYECAM
	
	public bool agressive = false;					//PROPERTY TO SET AGRESSIVE/NORMAL MODE
	
	private bool raycasting = false;				//HELPER VARIABLE TO CHECK IF THE RAYCASTING IS ENABLED OR NOT
	private bool ignoringWaypoint = false;			//HELPER VARIABLE TO CHECK IF CAR IS IGNORING WAYPOINTS
	public float maxIgnoreInputSteer = 1f;			//PROPERTY TO SET MAX STEER VALUE WHEN IGNORING WAYPOINTS
	private float newInputSteer = 0f;				//HELPER VARIABLE TO SET INPUTSTEER VALUE WITH THE NEW CALCULATED VALUE
	
	public bool cameraSystem = true;				//PROPERTY TO ENABLE EYECAM SYSTEM
	public int verticesDivider = 1;					//PORPERTY TO SET THE AMOUNT OF VERTICES THAT ARE CHECKED BY THE SYSTEM
	private int activeVerticesCount = 1;			//HELPER VARIABLE TO CALCULATE THE ACTUAL AMOUNT OF VERTICES BEING CHECKED
	
	public int wideRayDistance = 50;				//PROPERTY TO SET VIEWING DISTANCE OF THE WIDE RAYS
	public int tightRayDistance = 50;				//PROPERTY TO SET VIEWING DISTANCE OF THE TIGHT RAYS
	public int longRayDistance = 50;				//PROPERTY TO SET VIEWING DISTANCE OF THE LONG RAYS
	public int sideRayDistance = 3;					//PROPERTY TO SET VIEWING DISTANCE OF THE SIDE RAYS
	public float raycastMultiplier = 1;				//PROPERTY TO SET RAYCAST MULTIPLIER
	
	private int eyeCamlayer = 0;					//CATCHS LAYER INDEX FOR EYECAM
	
	public float centerOfMass = 0f;					//PROPERTY TO SET CENTER OFMASS HEIGHT
	
	public int CurrentGear = 0;						//PROPERTY TO RETURN ACTUAL GEAR/SPEED NUMBER
	public float EngineTorque = 50f;				//PROPERTY TO SET ENGINE FORCE
	public float MaxEngineRPM = 6000f;				//PROPERTY TO SET MAX ENGINE RPM
	public float MinEngineRPM = 1000f;				//PROPERTY TO SET MINIMUM ENGINE RPM
	
	public float steeringSharpness = 20f;			//PROPERTY TO SET STEERING SHARPNESS
	
	
	private float engineRPM = 0f;					//HELPER VARIABLE TO CATCH THE ENGINE RPM
	
	private bool braking = false;					//HELPER VARIABLE TO CHECK IF CAR IS ON BRAKING MODE
	private bool reversing = false;					//HELPER VARIABLE TO CHECK IF CAR IS ON REVERSE MODE
	
	public float brakeZone = 50f;					//PROPERTY TO SET BRAKE FORCE APPLIED ONLY IN BRAKEZONES
	public float brakeRaycast = 100f;				//PROPERTY TO SET BRAKE FORCE APPLIED BY THE CENTER RAYS
	private bool emergencyBrake = false;			//HELPER VARIABLE TO CHECK IF CAR IS ON EMERGENCYBRAKE MODE
	
	private List<Transform> waypoints = new List<Transform>();	//HELPER VARIABLE TO RETURN THE WAYPOINT GROUP
	private int currentWaypoint = 0;				//HELPER VARIABLE TO KEEP TRACK OF THE CURRENT WAYPOINT
	
	private float inputSteer = 0f;					//HELPER VARIABLE TO CONTROL STEERING ANGLE
	private float inputTorque = 0f;					//HELPER VARIABLE TO CONTROL TORQUE
	
	public int lap = 0;								//HELPER VARIABLE TO KEEP TRACK OF THE LAP
	public int totalWaypointPassed = 0;				//HELPER VARIABLE TO KEEP TRACK OF THE TOTAL WAYPOINT PASSED
	
	public bool GUIenabled = false;					//PROPERTY TO ENABLE GUI DISPLAY (USED FOR DEBGGING PURPOSES ONLY)
	
	private float RotationValueFL = 0f;				//HELPER VARIABLE TO KEEP TRACK OF THE ROTATING ANGLE OF THE WHEEL
	private float RotationValueFR = 0f;				//HELPER VARIABLE TO KEEP TRACK OF THE ROTATING ANGLE OF THE WHEEL
	private float RotationValueRL = 0f;				//HELPER VARIABLE TO KEEP TRACK OF THE ROTATING ANGLE OF THE WHEEL
	private float RotationValueRR = 0f;				//HELPER VARIABLE TO KEEP TRACK OF THE ROTATING ANGLE OF THE WHEEL
	
	
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider RearLeftWheel;
	public WheelCollider RearRightWheel;   

	public Transform FrontLeftWheelT;
	public Transform FrontRightWheelT;
	public Transform RearLeftWheelT;
	public Transform RearRightWheelT;   
	
	public LayerMask raycastLayers;					//HELPER VARIABLE TO SET LAYERMASK IN RAYCASTS 
	
    public float[] GearRatio;
    public float BrakePower;
    private float speed;
    public GameObject waypointGroup;				
    
    private GameObject eyeCam;						//HELPER VARIABLE TO CHECK THE EYECAM
    private float[] totalN;							//HELPER VARIABLE TO CHECK THE GENERAL INFORMATION TAKEN BY THE DESIGNATOR
    private int direction = 1;						//HELPER VARIABLE TO CHECK THE ACTUAL DIRECTION FORWARD OR BACKWARDS
    
    
    private float randomRange;						//HELPER VARIABLE TO RANDOMLY IGNORE WAYPOINTS
    
    private float[] dist;							//HELPER VARIABLE TO CHECK THE DISTACE OF SPECIFIED VERTICES
    private Vector3[] vertices;						//HELPER VARIABLE TO KEEP TRACK OF ALL THE VERTICES OF THE MESH FILTER
    private GameObject designator;					//HELPER VARIABLE TO CALCULATE THE MOVEMENT OF THE EYECAM
    private bool objectIsOnSight = false;			//HELPER VARIABLE TO CHECK IS EYECAM IS DETECTING A VALID OBJECT
    
    public GameObject[] duplicatedSingleObstacle;	//HELPER VARIABLE TO GET ALL OBSTACLES ON THE SCENE
    private Camera cam;
    private GameObject[] GUIs;						//HELPER ARRAY DONLY USED TO GUI
    private GameObject rays;
    private Vector3 offset = Vector3.up;

    // Use this for initialization
    void Start () {

      	//assign main camera
		cam = Camera.main;

		//if camera system is enable, initialize eyecam
		if (cameraSystem){
			// The designator created here is used by Raycasts, so the camera system must be
			// initialised before Raycasts runs.
			EyeCamInit();
		}
		
		//set center of mass values
		rigidbody.centerOfMass = new Vector3(rigidbody.centerOfMass.x, centerOfMass, rigidbody.centerOfMass.z);
		
		//take the waypoints and store them using other funtion
		GetWaypoints();
		
		//every 3 seconds run a method
		InvokeRepeating("inRandom", 3, 3);
		
		//invoke obstacle function
		Invoke("GetObstacles", 1f);

    }
    
    //eyecam initialization method
    void EyeCamInit(){
	    //catch eyecam layer
		eyeCamlayer = LayerMask.NameToLayer("EyeCamLayer");
		
		//create the eyecam game object
		eyeCam = new GameObject("EyeCam");
		
		//add a camera component to it
		eyeCam.AddComponent<Camera>();
		
		//set field of view and clipping plane
		eyeCam.camera.fieldOfView = viewAngle;
		// Obstacles beyond viewDistance are clipped from the eyecam and also skipped by the
		// distance test in Raycasts.
		eyeCam.camera.farClipPlane = viewDistance;
		
		//set depth
		eyeCam.camera.depth = -1;
		
		//set eyecam as a child of the car
		eyeCam.transform.parent = transform;
		
		//place the eyecam on top of the car
		eyeCam.transform.position = new Vector3(transform.position.x, transform.position.y + eyeCamHeight, transform.position.z);
		
		//set eyecam to the same rotation as the car 
		eyeCam.transform.rotation = transform.rotation;
		
		//set eyecam culling layer
		eyeCam.camera.cullingMask = 1 << eyeCamlayer;
		
		//set the designator position and rotation for calculations
		designator = new GameObject("Designator");
		// The designator starts at the car's origin and is turned by LookAt in Raycasts. Its local
		// yaw is the bearing to an obstacle.
		designator.transform.position = transform.position;
		designator.transform.rotation = transform.rotation;
		//set the designator as child of the car
		designator.transform.parent = transform;
    }
    
    //obstacle initialization method
    void GetObstacles(){
		//find the obstacles using tag
		duplicatedSingleObstacle = GameObject.FindGameObjectsWithTag("DuplicatedObstacle");
		
		//catch the amount of obstacles
		totalN = new float[duplicatedSingleObstacle.Length];
		
		//if GUI is enable
		if (GUIenabled){
			
			//set rays parameters
			rays = new GameObject("newRay");
			rays.transform.position = transform.position;
			rays.transform.rotation = transform.rotation;
			rays.transform.parent = gameObject.transform;
			
			//set gui parameters
			GUIs = new GameObject[duplicatedSingleObstacle.Length];
			
			//for every obstacle in the level
			for (int i = 0; i < duplicatedSingleObstacle.Length; i++){
				
				//create gui object
				GameObject newText = new GameObject("newGui");
				 
				//add gui text component to it
				newText.AddComponent<GUIText>();
				
				//set the gui as the obstacle's child
				newText.transform.parent = duplicatedSingleObstacle[i].transform;
				
				//catch the gui game object and save it in the array
				GUIs[i] = GameObject.Find( "newGui" );
				
				//disable the gui at start
				newText.SetActive(false);
			}
		}
    }
    
    //onGUI function for debug only
	void OnGUI(){
		
		if (GUIenabled){
			
			//enable speed bar
			GUI.color = Color.blue;
			// The bar is twice the converted speed wide in pixels.
			GUI.Button(new Rect(48, 48, Mathf.Abs(speed * 2), 30), "");
			GUI.Box(new Rect(48, 48, 500, 30), (Mathf.Round(speed)).ToString());
			GUI.Box(new Rect(270, 10, 50, 30), "Speed");
			
			//if button clicked, set normal mode
			if(GUI.Button(new Rect(Screen.width/3, Screen.height / 1.2f, 180, 100), "Normal Mode"))
				agressive = false;
			
			//enable brake bar
			GUI.color = Color.red;
			GUI.Button(new Rect(48, 125, Mathf.Abs(RearLeftWheel.brakeTorque), 30), "");
			GUI.Box(new Rect(48, 125, 500, 30), (Mathf.Round(RearLeftWheel.brakeTorque)).ToString());
			GUI.Box(new Rect(255, 85, 90, 30), "BrakePower");
			
			//display input steer value
			GUI.Box(new Rect(48, 200, 300, 100), "InputSteer");
			GUI.HorizontalSlider (new Rect(48, 250, 300, 100), inputSteer, -2f, 2f);
			
			//if button clicked, set agressive mode
			if(GUI.Button(new Rect(Screen.width/2, Screen.height / 1.2f, 180, 100), "Agressive Mode"))
				agressive = true;
			
			//for debug only
			if (ignoringWaypoint){
				GUI.color = Color.red;
				GUI.Box(new Rect(48, 450, 150, 50), "Ignoring Waypoint");
			}
		}
	}
	

    /// <summary>
    /// Order matters. Gears uses engineRPM from the previous step, and Navigation sets inputSteer
    /// before Raycasts can overwrite it. Torque and steer angles are applied only after both have
    /// run.
    /// </summary>
    void FixedUpdate () {
    
    	//set gears
		Gears();
		
		//adjust wheels position and rotation
		WheelAlign();
		
		//do navigation
		Navigation();
		
		//do raycasts
		Raycasts();
		
		//retrieve engine rpm
		engineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
		
		//retrieve speed
		speed = this.rigidbody.velocity.magnitude * 2.237f;
		
		//add drag to the car
		this.rigidbody.drag = this.rigidbody.velocity.magnitude / 300;
		
		//based on mode and gear, decide how to set torque
		if (braking == true && this.rigidbody.velocity.magnitude > 25){
			if (agressive == false){
				FrontLeftWheel.motorTorque = 0;
				FrontRightWheel.motorTorque = 0;
			}else{
				FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (1*inputTorque);
	        	FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (1*inputTorque);	
			}
		}else if (reversing == false){
			FrontLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (1*inputTorque);
        	FrontRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (1*inputTorque);
		}else{
			// Reverse uses half the forward torque, negated. EngineTorque 50, ratio 2.5 and
			// inputTorque 1 give -10.
			FrontLeftWheel.motorTorque = -(EngineTorque / 2 / GearRatio[CurrentGear]) * (1*inputTorque);
        	FrontRightWheel.motorTorque = -(EngineTorque / 2 / GearRatio[CurrentGear]) * (1*inputTorque);
		}
		
		//apply braking power
		if (this.rigidbody.velocity.magnitude > 25){
			// Only the rear wheels brake, and only above 25 units per second. Below that, brake
			// torque is zeroed whatever BrakePower holds.
			RearLeftWheel.brakeTorque = BrakePower;
			RearRightWheel.brakeTorque = BrakePower;			
		}else{
			RearLeftWheel.brakeTorque = 0;
			RearRightWheel.brakeTorque = 0;	
		}
        
        //reverse wheels angle when reverse mode
		if (reversing == false){
			FrontLeftWheel.steerAngle = steeringSharpness * inputSteer;
			FrontRightWheel.steerAngle = steeringSharpness * inputSteer;
		}else{
			// In reverse the steer angle is the negated magnitude, so it is never positive.
			FrontLeftWheel.steerAngle = Mathf.Abs(steeringSharpness * inputSteer) * - 1;
			FrontRightWheel.steerAngle = Mathf.Abs(steeringSharpness * inputSteer) * - 1;
		}

        // Pitch runs from 1 at zero rpm up to a cap of 2. At 3000 of 6000 rpm it is 1.5.
        if (Mathf.Abs(engineRPM / MaxEngineRPM) + 1 > 2){
			this.audio.pitch = 2;
        }else{
        	this.audio.pitch = Mathf.Abs(engineRPM / MaxEngineRPM) + 1;
        }
        

        
        // These clamps run after the steer angle for this step has been applied, so they bound the
        // value carried into the next step.
        if (inputSteer > 2){
        	inputSteer = 2;
        }
        if (inputSteer < -2){
        	inputSteer = -2;
        }
        
        if (raycastMultiplier > 2){
        	raycastMultiplier = 2;
        }
        if (raycastMultiplier < 0.1f){
        	raycastMultiplier = 0.1f;
        }
    }
    
    //gear method
    void Gears(){
		// Upshift picks the lowest gear index whose ratio keeps front-left rpm under MaxEngineRPM.
		// If none does, the gear is unchanged.
		if(engineRPM >= MaxEngineRPM){
			
			int AppropriateGear = CurrentGear;
			
			for(int i = 0; i < GearRatio.Length; i ++ ){
				if(FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ){
					AppropriateGear = i;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
		
		// Downshift searches from the highest index down for the first gear that keeps rpm above
		// MinEngineRPM. If none does, the gear is unchanged.
		if(engineRPM <= MinEngineRPM ){
			int AppropriateGear = CurrentGear;
			
			for(int j = GearRatio.Length - 1; j >= 0; j-- ){
				if(FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ){
					AppropriateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
    }
    
    //get waypoints
    void GetWaypoints(){
    	//get all child that has transform components
    	Transform[] potentialWaypoints = waypointGroup.GetComponentsInChildren<Transform>();
    	
    	//foreach transform component in potentialWaypoints
    	foreach(Transform potentialWaypoint in potentialWaypoints){
    		
    		//if potentialWaypoint is not the very parent of the group
			if (potentialWaypoint != waypointGroup.transform){
			
				//add to waypoint vector
				waypoints.Add(potentialWaypoint);
		
			}
    	}
    }
    
    //navigation method
    void Navigation(){
    	//transform global position into local position in accordance to the car
    	Vector3 targetLocal = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].position.x, transform.position.y, waypoints[currentWaypoint].position.z));
    	
    	//if raycasting is not enabled, load normal beahvior
    	if (raycasting == false){
    		
    		//control steerAngle and brakePower
			inputSteer = (targetLocal.x) / targetLocal.magnitude;
			// Eases BrakePower toward zero. With a 0.02 fixed step, about 20% is removed per step.
			BrakePower = Mathf.Lerp(BrakePower, 0, Time.deltaTime * 10);
			braking = false;

		
    	}
    	
    	//if raycasting or emergencybrake is on, allow raycasting
    	if (raycasting == true || emergencyBrake == true){
    		
    		//if speed is more than 25
    		if (this.rigidbody.velocity.magnitude > 25){
				//control brake power
    			BrakePower = Mathf.Abs(inputSteer * brakeRaycast);
    			
    			//allow braking
    			braking = true;
    		}
    		
    		//if ignoring waypoint is enabled, ignore waypoints
    		if (ignoringWaypoint){
    			inputSteer = newInputSteer;
    		}else{
    			inputSteer = ((targetLocal.x) / targetLocal.magnitude)+ newInputSteer;
    		}

    	}
    	
    	//calculate torque
    	if (Mathf.Abs(inputSteer) < 0){
    		inputTorque = (targetLocal.z) / targetLocal.magnitude - Mathf.Abs(inputSteer);
    	}else{
    		inputTorque = 1;	
    	}
    	
    	//if target waypoint is less than 20 units away change waypoint
    	if (targetLocal.magnitude < 20){
    		currentWaypoint++;
    		
    		totalWaypointPassed++;
    		
    		//if target waypoint is last, set to zero, thus reseting waypoint system
    		if (currentWaypoint >= waypoints.Count){
    			currentWaypoint = 0;
    			//add a lap
    			lap++;
    		}
    	}
    	
    }
    
    //trigger method for brakezones
    void OnTriggerStay(Collider other) {
		// This runs for every collider staying in the trigger. Any collider not tagged BrakeZone
		// clears braking, and the 25 threshold here compares the converted speed value.
		if (other.gameObject.tag == "BrakeZone" && speed >= 25){
			braking = true;
			BrakePower = brakeZone;
		}else{
			braking = false;
			BrakePower = 0f;
		}
	}
	
	//stop braking once it leaves brakezone
	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "BrakeZone"){
			braking = false;
			BrakePower = 0f;
		}
	}
	
	//random method
	void inRandom(){
		// Called every 3 seconds. It picks the random steer used by the long ray and turns reverse
		// on when converted speed is under 2.
		Vector3 v3 = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
		randomRange = Random.Range(-0.3f, 0.3f);
		
		//if speed low, reverse car
		if (speed < 2)
			reversing = true;
		else
			reversing = false;
		

		//if car is upside down, flip it
		if (v3.z < 300 && v3.z > 60 && this.rigidbody.velocity.magnitude <= 5)
			transform.localEulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y, 0.0f);

	}
    
    //wheel adjustment
	void WheelAlign(){
		RaycastHit hit;
		WheelHit wheelHit;
		Vector3 wheelPosition;
		
		// A ray cast down the suspension travel plus the wheel radius finds the ground. On a hit
		// the wheel mesh sits one radius above the contact; otherwise it hangs at full extension.
		wheelPosition = FrontLeftWheel.transform.TransformPoint(FrontLeftWheel.center);
				
		//check all wheels and adjust positon based in terrain
		if(Physics.Raycast(wheelPosition, -FrontLeftWheel.transform.up, out hit, FrontLeftWheel.suspensionDistance + FrontLeftWheel.radius)){
			FrontLeftWheelT.transform.position = hit.point + (FrontLeftWheel.transform.up * FrontLeftWheel.radius);
		}else{
			FrontLeftWheelT.transform.position = wheelPosition - (FrontLeftWheel.transform.up * FrontLeftWheel.suspensionDistance);
		}
		
		//adjust wheel rotation
        FrontLeftWheelT.transform.rotation = FrontLeftWheel.transform.rotation * Quaternion.Euler(RotationValueFL, FrontLeftWheel.steerAngle, 0);
		// rpm * 6 converts revolutions per minute to degrees per second: 100 rpm spins 600 degrees
		// per second.
		RotationValueFL += FrontLeftWheel.rpm * 6 * Time.deltaTime;
		FrontLeftWheel.GetGroundHit(out wheelHit);
		
		wheelPosition = FrontRightWheel.transform.TransformPoint(FrontRightWheel.center);
		
		if(Physics.Raycast(wheelPosition, -FrontRightWheel.transform.up, out hit, FrontRightWheel.suspensionDistance + FrontRightWheel.radius)){
			FrontRightWheelT.transform.position = hit.point + (FrontRightWheel.transform.up * FrontRightWheel.radius);
		}else{
			FrontRightWheelT.transform.position = wheelPosition - (FrontRightWheel.transform.up * FrontRightWheel.suspensionDistance);
		}
		FrontRightWheelT.transform.rotation = FrontRightWheel.transform.rotation * Quaternion.Euler(RotationValueFR, FrontRightWheel.steerAngle, 0);
		RotationValueFR += FrontRightWheel.rpm * 6 * Time.deltaTime;

		FrontLeftWheel.GetGroundHit(out wheelHit);
		
		wheelPosition = RearLeftWheel.transform.TransformPoint(RearLeftWheel.center);

		if(Physics.Raycast(wheelPosition, -RearLeftWheel.transform.up, out hit, RearLeftWheel.suspensionDistance + RearLeftWheel.radius)){
			RearLeftWheelT.transform.position = hit.point + (RearLeftWheel.transform.up * RearLeftWheel.radius);
		}else{
			RearLeftWheelT.transform.position = wheelPosition - (RearLeftWheel.transform.up * RearLeftWheel.suspensionDistance);
		}
		RearLeftWheelT.transform.rotation = RearLeftWheel.transform.rotation * Quaternion.Euler(RotationValueRL, 0, 0);
		RotationValueRL += RearLeftWheel.rpm * 6 * Time.deltaTime;

		RearLeftWheel.GetGroundHit(out wheelHit);
		
		wheelPosition = RearRightWheel.transform.TransformPoint(RearRightWheel.center);

		if(Physics.Raycast(wheelPosition, -RearRightWheel.transform.up, out hit, RearRightWheel.suspensionDistance + RearRightWheel.radius)){
			RearRightWheelT.transform.position = hit.point + (RearRightWheel.transform.up * RearRightWheel.radius);
		}else{
			RearRightWheelT.transform.position = wheelPosition - (RearRightWheel.transform.up * RearRightWheel.suspensionDistance);
		}
		RearRightWheelT.transform.rotation = RearRightWheel.transform.rotation * Quaternion.Euler(RotationValueRR, RearRightWheel.steerAngle, 0);
		RotationValueRR += RearRightWheel.rpm * 6 * Time.deltaTime;

		RearRightWheel.GetGroundHit(out wheelHit);
	}
    
    
    //raycast method
    void Raycasts () {

		//if camera system enables
		if (cameraSystem){
			//for every obstacle
			for (int i = 0; i < duplicatedSingleObstacle.Length; i++){
			
				//if the distance between the car and the obstacle is less than orginally established and the obstacle is being seen by the camera
				if (Vector3.Distance(duplicatedSingleObstacle[i].transform.position, transform.position) < viewDistance && duplicatedSingleObstacle[i].renderer.isVisible){

					//look at the obstacle
					designator.transform.LookAt(duplicatedSingleObstacle[i].transform);
					
					//if local y of the designator is not the same as the configured viewangle, the object is not in sight
					if (designator.transform.localEulerAngles.y < 358.5f - viewAngle && designator.transform.localEulerAngles.y > viewAngle){
						objectIsOnSight = false;
						if (GUIenabled)
							GUIs[i].SetActive(false);
					}else{
						objectIsOnSight = true;
						// Once set, raycasting is cleared only when newInputSteer is exactly zero.
						raycasting = true;
					}

					//if an object is detected by the eyecam
					if (objectIsOnSight == true){
						
						//for debug only
						if (GUIenabled){
							GUIs[i].SetActive(true);
							GUIs[i].guiText.text = totalN[i] + "";
							GUIs[i].transform.position = cam.WorldToViewportPoint (duplicatedSingleObstacle[i].transform.position + offset);
						
							rays.transform.LookAt(duplicatedSingleObstacle[i].transform);
							Debug.DrawRay(transform.position, rays.transform.TransformDirection (Vector3.forward * Vector3.Distance(duplicatedSingleObstacle[i].transform.position, transform.position)), Color.red);
						}
						//catch object's mesh filter
						Mesh mesh = duplicatedSingleObstacle[i].GetComponent<MeshFilter>().sharedMesh;
						
						//get all the vertices
						vertices = mesh.vertices;
						
						//helper array
						dist = new float[vertices.Length];
						
						//transform global position into local position using the obstacle transform
						Vector3 localRelation = transform.InverseTransformPoint(duplicatedSingleObstacle[i].transform.position);
						
						//chenge direction to forward or backward in accordance with the position of the obstacle related to the car
						if (localRelation.x < -1){
							direction = 1;
						}
						if (localRelation.x > 1){
							direction = - 1;
						}
						
						//check for every vertice
						for(int j = 0; j < vertices.Length / verticesDivider ; j++){
							//set amount of vertices
							activeVerticesCount = vertices.Length;
							
							//calculate the distance between the car and the vertice and store it
							dist[j] = Vector3.Distance(transform.position, duplicatedSingleObstacle[i].transform.TransformPoint(vertices[j]));
							
							//check the value based on that value
							totalN[i] = 1 / (dist[j] * direction);
							
							//bring it back to normal scale
							totalN[i] *= 100 / (Vector3.Distance(duplicatedSingleObstacle[i].transform.position, transform.position) / 1.2f);
							
							//ajust raycastmultiplier 
							totalN[i] *= raycastMultiplier * 10;

						}

					}else{
						//if not objects on sight, set the value to zero
						totalN[i] = 0;
					}
					
				}else{
					//if not objects on sight, set the value to zero
					totalN[i] = 0;
					if (GUIenabled){
						GUIs[i].SetActive(false);
						rays.SetActive(false);
					}
				}
				
				if (newInputSteer == 0)
					raycasting = false;
				//foreach calculated value of obstacles
				for (int i2 = 0; i2 < duplicatedSingleObstacle.Length; i2++){
					//if at the first value
					if (i2 == 0){
						//calculate the average between all values
						newInputSteer /= activeVerticesCount;
						//set the actual value to zero
						newInputSteer = 0;
					}
					//set input steer value
					newInputSteer += totalN[i2];
				}
    			
			}

		}
		
    	//control maximum and minimum value of input steering
		if (newInputSteer <= -2)
			newInputSteer = -2;
		if (newInputSteer >= 2)
			newInputSteer = 2;
			
        
        //auxiliar rays
		bool foundLeft = false;
		bool foundRight = false;
		bool foundLeftCenter = false;
		bool foundRightCenter = false;
		RaycastHit hit;
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		float tempLeft = 0f;
		float tempRight = 0f;
		float center = 0;
		float center2 = 0;
		
		
		//show rays (for debbuging)
		//Wide rays
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (25, transform.up) * fwd * wideRayDistance, Color.white);
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (-25, transform.up) * fwd * wideRayDistance, Color.white);
		//Tight rays
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (7, transform.up) * fwd * tightRayDistance, Color.white);
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (-7, transform.up) * fwd * tightRayDistance, Color.white);
		//Long rays
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (0, transform.up) * fwd * longRayDistance, Color.white);
		//Side rays
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (90, transform.up) * fwd * sideRayDistance, Color.white);
		Debug.DrawRay (transform.position, Quaternion.AngleAxis (-90, transform.up) * fwd * sideRayDistance, Color.white);
		
	
		//Wide rays
		if (Physics.Raycast(transform.position, Quaternion.AngleAxis(25, transform.up) * fwd, out hit, wideRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (25, transform.up) * fwd * wideRayDistance, Color.red);
	        tempLeft = -10 / hit.distance * raycastMultiplier;
			inputSteer = tempLeft + tempRight + center + center2;
			foundLeft = true;
		} else {
	        tempLeft = 0;
			foundLeft = false;
		}
		
		if (Physics.Raycast(transform.position, Quaternion.AngleAxis(-25, transform.up) * fwd, out hit, wideRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (-25, transform.up) * fwd * wideRayDistance, Color.red);
	        tempRight = 10 / hit.distance * raycastMultiplier;
			inputSteer = tempLeft + tempRight + center + center2;
			foundRight = true;
		} else {
	        tempRight = 0;
			foundRight = false;
		}
		
		//tight rays
		if (Physics.Raycast(transform.position, Quaternion.AngleAxis(7, transform.up) * fwd, out hit, tightRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (7, transform.up) * fwd * tightRayDistance, Color.red);
			center = -8 / hit.distance * raycastMultiplier;
			if (!foundRightCenter){
				inputSteer = tempLeft + tempRight + center + center2;
			}else{
				// When both tight rays hit, their opposing terms mostly cancel and the remainder
				// is scaled by 100. Hits at 10 and 8 units give 100 * (-0.8 + 1.0) = 20.
				inputSteer = 100 * (center2 + center);
			}
			foundLeftCenter = true;
		} else {
			center = 0;
			foundLeftCenter = false;
		}
		
		if (Physics.Raycast(transform.position, Quaternion.AngleAxis(-7, transform.up) * fwd, out hit, tightRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (-7, transform.up) * fwd * tightRayDistance, Color.red);
			center2 = 8 / hit.distance * raycastMultiplier;
			if (!foundLeftCenter){
				inputSteer = tempLeft + tempRight + center + center2;
			}else{
				inputSteer = 100 * (center2 + center);
			}
			foundRightCenter = true;
		} else {
			center2 = 0;
			foundRightCenter = false;
		}
		
		

		
		//Side rays
		if (Physics.Raycast(transform.position, Quaternion.AngleAxis(90, transform.up) * fwd, out hit, sideRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (90, transform.up) * fwd * sideRayDistance, Color.red);
	        tempLeft = -3 / hit.distance * raycastMultiplier;
			inputSteer = tempLeft + tempRight + center + center2;
		} 
		
		if (Physics.Raycast(transform.position, Quaternion.AngleAxis(-90, transform.up) * fwd, out hit, sideRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (-90, transform.up) * fwd * sideRayDistance, Color.red);
	        center2 = 3 / hit.distance * raycastMultiplier;
			inputSteer = tempLeft + tempRight + center + center2;
		} 
		
		
		//long rays
		if (!foundLeft && !foundRight && !foundLeftCenter && !foundRightCenter && Physics.Raycast(transform.position, Quaternion.AngleAxis(0, transform.up) * fwd, out hit, longRayDistance, raycastLayers)) {
			Debug.DrawRay (transform.position, Quaternion.AngleAxis (0, transform.up) * fwd * longRayDistance, Color.red);
			inputSteer = randomRange;
		}
		
		//set to ignore waypoint once detecting an obstacle
		if ((foundLeft || foundRight || foundLeftCenter || foundRightCenter) || (newInputSteer >= maxIgnoreInputSteer || newInputSteer <= -maxIgnoreInputSteer)){
			ignoringWaypoint = true;
			emergencyBrake = true;
		}else{
			ignoringWaypoint = false;
			emergencyBrake = false;
		}
    }

}
