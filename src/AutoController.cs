using UnityEngine;

public class AutoController : MonoBehaviour
{
	// public references
	public GameObject   gob;                       // this object (fetched in Awake())
	public int          id;                        // arbitrary, managed outside of this component
	public bool 		autoCruise;				   // cruising automatically (AI)
	public bool         headLights;                // remeber the light status
	private Light       headLight;                 // this cars local light
	public AutoShadows 		shadows;								// shadow related data
	private StrassenKarte   karte;

	// public structures
	public AutoMotion       fore     = new AutoMotion();			// forward motion
	public AutoMotion       turn     = new AutoMotion();			// turn motion
	public AutoPositions    positions= new AutoPositions();			// physical positions
	public AutoDirection    direction= new AutoDirection();			// tendencies
	public AutoDriving      driving  = new AutoDriving();			// overall quality
	public AutoContacts     contacts = new AutoContacts();			// ground contact etc
	public AutoWheelObjects wheels   = new AutoWheelObjects();		// turning and rolling of the wheels
	public AutoZiel         ziel     = new AutoZiel();				// where this is going to
	public AutoActions      actions  = new AutoActions();			// actions this object takes

	private Vector3         position0  = Vector2.zero;				// for wheel-roll
	private AutoZielDrift   drift      = new AutoZielDrift();		// target drift
	public  AutoCenterMass  centerMass = new AutoCenterMass();		// debug of centerOfMass
	public  AutoBanner      banner     = new AutoBanner();			// advertisement stuff to show

	// called when the game starts but once
	private void Awake()
	{
		gob = this.gameObject;
	}
	
	// called by the manager a short time after the game started
	private void Start()
	{
		banner.initialize(this);
		position0   = gob.transform.position;
		headLight = gob.transform.FindChild("Komplex/LichtQuelle").GetComponent<Light>();
	}

	/// called once by the manager after the car object is created
	public void tweakCenterOfMass(AutoCenterMass cm)
	{
		Rigidbody rb = gob.GetComponentInParent<Rigidbody>(); // find the vehicles rigidbody
		Vector3    cmv = rb.centerOfMass; 	// calculate the new centerOfMass 
		Vector3    cmn = new Vector3(cmv.x * cm.scale.x + cm.shift.x,
		                             cmv.y * cm.scale.y + cm.shift.y,
		                             cmv.z * cm.scale.z + cm.shift.z);			
		rb.centerOfMass  = cmn; // set rigidbody's centerOfMass to fixed point
		// remember some for debug purposes
		centerMass.shift = cm.shift;
		centerMass.scale = cm.scale;
		centerMass.myOld = cmv.ToString("0.000");
		centerMass.myNew = cmn.ToString("0.000");
	}

	/// called from manager while loading the level
	public void createZiel(GameObject zielPrefab, Color color)
	{
		// instantiate from prefab and attach to folder
		ziel.marke  = Object.Instantiate(zielPrefab) as GameObject;
		ziel.marke.name = gob.name + "Ziel";
		ziel.marke.transform.parent = GameObject.Find("Fahrziele").transform;

		// set one colors for now
		MeshRenderer[] renderers = ziel.marke.GetComponentsInChildren<MeshRenderer>();
		renderers[0].material.color = color;
		renderers[1].material.color = color;
	} 

	/// called once by the manager after the car object is created
	public void handout(StrassenKarte sk, ThreeLiners threels)
	{
		karte     = sk;			// remember sk-ref
		banner.handout(threels);	// will be used by the banner (occasionally)
	}

	/// called from manager. uses state updated in last fixedupdate (for framrates dividing physical fixedupdate frequency - like 100 fps)
	public void updateShadowSprites() 
	{
		// no private forecast, since contact grnd-checking is being done in fixedupdate()
		shadows.s1.updateSprite(gob);
		shadows.s2.updateSprite(gob);
	}
	
	/// called once by the manager after the car object is created
	public void initShadowSprites(bool useShadow)
	{
		shadows.s1.initSprite(transform.FindChild("Schatten/S1").gameObject, useShadow);
		shadows.s2.initSprite(transform.FindChild("Schatten/S2").gameObject, useShadow);
	}
	

	/// called once by the manager in fixedupdate()
	public void updateStates()
	{
		RaycastHit rch;
		Ray ray;
		Transform t;
		bool gnd_hit;

		// reference
		t = gob.transform;

		// reset wheel ground states to zero (no hit)
		contacts.wheel.x = 0f;
		contacts.wheel.y = 0f;

		// cast a ray downwards, just touching the ground surface
		ray = new Ray(t.position + t.up * 0.1f + t.forward * positions.wheel.x, -t.up);
		gnd_hit = Physics.Raycast(ray, out rch, 0.3f);
		if(gnd_hit) contacts.wheel.x = 1f; // front

		ray = new Ray(t.position + t.up * 0.1f + t.forward * positions.wheel.y, -t.up);
		gnd_hit = Physics.Raycast(ray, out rch, 0.3f);
		if(gnd_hit) contacts.wheel.y = 1f; // back

		// reset bumper colliding states to zero (no hit)
		contacts.bumper.x = 0f;
		contacts.bumper.y = 0f;

		// cast a ray horizontally, staying outside the ground surface
		ray = new Ray(t.position + t.up * 0.35f, t.forward);
		gnd_hit = Physics.Raycast(ray, out rch, positions.bumper.x + 0.16f);
		if(gnd_hit)
			if(rch.collider.gameObject.layer >= Layers.Structure)
				contacts.bumper.x = 1f; // front

		ray = new Ray(t.position + t.up * 0.35f, -t.forward);
		gnd_hit = Physics.Raycast(ray, out rch, -positions.bumper.y + 0.1f);
		if(gnd_hit)
			if(rch.collider.gameObject.layer >= Layers.Structure)
				contacts.bumper.y = 1f; // back

		// let shadows update their state
		updateShadowState(shadows.s1, t);
		updateShadowState(shadows.s2, t);

		// help driving
		fahrweiseBewerten();
		fahrweiseAnpassen();
							  
		// set the headlights as whished by actions
		if(headLights != headLight.enabled)
			headLight.enabled = headLights;
	}

	/// called once by the manager in fixedupdate()
	private void updateShadowState(AutoShadow shad, Transform t)
	{
		// test for ground hint below wheels
		RaycastHit rch;		
		Ray      ray = new Ray(t.position + Vector3.up * 0.1f + t.forward * shad.pos.z, Vector3.down);
		bool gnd_hit = Physics.Raycast(ray, out rch, 4f);

		// hit ?
		shad.grndHit = false;
		if(gnd_hit)
		{
			shad.grndHit    = rch.collider.gameObject.layer != Layers.Car; // no shadow if hitting other cars
			shad.grndPoint  = rch.point;  // remember collision point
			shad.grndNormal = rch.normal; // remember surface normal at collision
		}
	}

	/// called once by the manager in fixedupdate()
	private void fahrweiseBewerten()
	{
		// every half second
		if(Time.time - drift.time >= 0.5f)
		{
			// evaluate current driving quality numbers
			drift.time   = Time.time;
			drift.avg0   = drift.avg1;
			drift.avg1   = drift.count < 1f ? 0f : drift.sum / drift.count;
			drift.sum    = 0f;
			drift.count  = 0f;
			// store two values for debug display
			driving.curving.x = Mathf.Round(drift.avg1 * 1000f);
			driving.curving.y = Mathf.Round((drift.avg1 - drift.avg0) * 1000f);

			// evaluate driving "calmness"
			float change = Mathf.Abs(driving.curving.y);
			if(change > 100f) driving.quality = 2;		// very wild
			if(change <= 100f)driving.quality = 1;		// some what curvy
			if(change <= 30f)driving.quality = 0;		// normal
			if(drift.now > 0.15f)driving.quality = 3;	// outside of driving path
			// name for debug display
			switch(driving.quality)
			{
			case 0: driving.qualityInfo = "0 / Ruhige Fahrt"; break;
			case 1: driving.qualityInfo = "1 / Engere Kurve"; break;
			case 2: driving.qualityInfo = "2 / Wilde Fahrt"; break;
			case 3: driving.qualityInfo = "3 / Biege Ab"; break;
			}
				
			// increase time 
			driving.calmSince += 0.5f;
			// reset if behaviour seems to be bad 
			if(change > 60f) driving.calmSince = 0f;

			// direction tendency for this cruising
			if(direction.favored < 0f) direction.favoredInfo = "-1 / < / Tendenz Links";
			if(direction.favored == 0f) direction.favoredInfo = "0 / | / Folge Der Strasse";
			if(direction.favored > 0f) direction.favoredInfo = "+1 / > / Tendenz Rechts";
		}
	}

	/// called once by the manager in fixedupdate()
	private void fahrweiseAnpassen()
	{
		// cruising this car automatically
		if(autoCruise & direction.canChange & driving.calmSince >= 4f)
		{
			// reset timer and choose randomly
			driving.calmSince = 0f;
			int r = Random.Range(0, 4);
			if(r == 0) direction.favored = -1; // turn left
			if(r == 1) direction.favored =  0; // stay on road
			if(r == 2) direction.favored =  0; // stay on road
			if(r == 3) direction.favored =  1; // turn right
		}
	}

	/// called once by the manager in fixedupdate()
	public void feedActions(int           id_selected, 
	                        AutoActions   aa, 
	                        AutoPointer   ap, 
	                        Camera        mainCam, 
	                        Camera        guiCam, 
	                        GuiSpeedometer sm)
	{
		actions.clear(); // start with an empty set of actions
		updateZielAbweichung();
		clearMotions(ap);

		// basic action feeders
		if(id == id_selected)
		{
			feedKeyInputActions(aa);
			updatePointerPos(ap, aa, mainCam, guiCam);
			addPointerActions(ap, mainCam, guiCam);
			synchronizeForeSpeeds(ap, sm);
		}

		// non-basic action feeders
		if(autoCruise)feedAutoCruiseActions();
	}

	/// called from fixedUpdate()
	private void clearMotions(AutoPointer ap)
	{
		fore.speedAim = float.PositiveInfinity;
		fore.agile = false;
		ap.speedAim = float.PositiveInfinity;
		turn.agile = false;
	}
	
	/// called from fixedUpdate()
	private void updateZielAbweichung()
	{
		// just ignore, if no road is targeted yet
		if(ziel.strasse == null) return;

		// get direction to target
		Vector3 diff = ziel.marke.transform.position - gob.transform.position;
		// value lies within -1 to +1 but usually within +/- 0.5
		float now = Vector3.Dot(gob.transform.right, diff.normalized);
		drift.now = now;
		// sum evaluates drift of displacement e.g. -0.5 at one side and +0.5 at other
		drift.sum += now;
		drift.count++;
	}

	/// called from FixedUpdate
	private void feedKeyInputActions(AutoActions aa)
	{
		actions.keyUp.down |= aa.keyUp.down;
		actions.keyDn.down |= aa.keyDn.down;
		actions.keyLt.down |= aa.keyLt.down;
		actions.keyRt.down |= aa.keyRt.down;
		actions.keyA.down  |= aa.keyA.down;
		actions.keyL.down  |= aa.keyL.down;
		actions.keyR.down  |= aa.keyR.down;
	}
	
	/// called from FixedUpdate
	private void feedAutoCruiseActions()
	{
		const bool I = true;

		// can't do it without a targeted road
		if(this.ziel.strasse == null) return;

		// with a given ziel-drift in the range of -1 to 1 (left/right of the road) attempt to correct ...
		float zielDrift = drift.now;
		// give some space left/right from the road 
		float diff = Mathf.Abs(drift.now);
		// very slowly forward in direction of car
		if(diff < 0.6f)actions.keyUp.down |= I;
		// turn towards track in proportion to drift and favoured direction ...
		if(diff > 0f)actions.turnAuto += zielDrift * turn.limit.y * 1.6f;
	}

	/// called from fixedUpdate()
	private void updatePointerPos(AutoPointer ap, AutoActions aa, Camera mainCam, Camera guiCam)
	{
		// synchronize
		ap.down = aa.nav.down;
		ap.hold = aa.nav.hold;
		ap.show = ap.down | ap.hold;

		// update screen pos while starting to hold ...
		if(ap.show)
		{
			// screen positions and corresponding world positions
			Vector3 p0 = mainCam.WorldToScreenPoint(gob.transform.position + Vector3.up * 0.25f);
			Vector3 ln = mainCam.transform.worldToLocalMatrix.MultiplyVector(gob.transform.forward);
			Vector3 d1 = new Vector3(ln.x, ln.z, 0f).normalized;
			Vector3 d2 = new Vector3(ln.z, -ln.x, 0f).normalized;

			ap.car.s0 = p0;			
			ap.car.s1 = p0 + d1 * Screen.height * 0.05f;
			ap.car.s2 = p0 + d2 * Screen.height * 0.05f;
		
			// first frame of holding
			if(ap.down)
			{
				ap.down     = false;
				// start at the wanted screen point
				ap.joy.s0   = aa.nav.spos + d1 * ap.range;
				ap.joy.s2   = aa.nav.spos + d1 * ap.range;
			}

			// holding this frame
			if(ap.hold)
			{
				// follow finger
				ap.joy.s1   = aa.nav.spos;
				// fix outlier positions	
				fixPointerPos(ap, mainCam, guiCam);
				// direction and length if necessary
				float dx = ap.joy.s1.x - ap.joy.s0.x;
				float dy = ap.joy.s1.y - ap.joy.s0.y;
				float deg = Mathf.Atan2(dy, dx) * 180f / Mathf.PI + 90f;
				ap.joy.g2.transform.eulerAngles = new Vector3(0f, 0f, deg);
			}
		}

		// calculate world position to be drawn at, taking the camera together with screen position
		ap.joy.g0.transform.position = ap.show ? screenPosToGui(ap.joy.s0, mainCam, guiCam) : Vector3.zero;
		ap.joy.g1.transform.position = ap.show ? screenPosToGui(ap.joy.s1, mainCam, guiCam) : Vector3.zero;
		ap.joy.g2.transform.position = ap.show ? screenPosToGui(ap.joy.s2, mainCam, guiCam) : Vector3.zero;
		ap.car.g0.transform.position = ap.show ? screenPosToGui(ap.car.s0, mainCam, guiCam) : Vector3.zero;
		ap.car.g1.transform.position = ap.show ? screenPosToGui(ap.car.s1, mainCam, guiCam) : Vector3.zero;
		ap.car.g2.transform.position = ap.show ? screenPosToGui(ap.car.s2, mainCam, guiCam) : Vector3.zero;
	}
	
	/// called once by FixedUpdate()
	private void fixPointerPos(AutoPointer ap, Camera mainCam, Camera guiCam)
	{
		// limit length to a maximum plus minimum, in directions first point to second point
		Vector3 d = (ap.joy.s0 - ap.joy.s1).normalized;
		float dinc = Vector3.Distance(ap.joy.s0, ap.joy.s1);
		float min = ap.range - ap.range / (ap.scale * 0.68f);
		float max = ap.range + ap.range / (ap.scale * 0.84f);
		if(dinc < min)
		{
			ap.joy.s0 = ap.joy.s1 + d * (min);
			ap.joy.s2 = ap.joy.s0;
		}
		if(dinc > max)
		{
			ap.joy.s0 = ap.joy.s1 + d * (max);
			ap.joy.s2 = ap.joy.s0;
		}
	}
	
	/// called once by FixedUpdate()
	private Vector3 screenPosToGui(Vector3 spos, Camera mainCam, Camera guiCam)
	{
		// convert screen position to gui world coordinates
		Vector3 gui = mainCam.ScreenToViewportPoint(spos);
		gui.z = 1f;
		Vector3 gworld = guiCam.ViewportToWorldPoint(gui);
		return gworld;
	}

	/// called once by the manager in fixedupdate()
	public void addPointerActions(AutoPointer ap, Camera mainCam, Camera guiCam)
	{
		const bool I = true;

		// when attractor-pointer is being dragged
		if(ap.hold)
		{
			// reset finger-down-state
			ap.hold = false;
			// direction of dragging just starting
			Vector2 ds = -(ap.joy.s1 - ap.joy.s0);
			Vector2 dc = ap.car.s2 - ap.car.s0;
			// determine wanted turn from angle between car and dragging
			float au   = Vector3.Dot(dc.normalized, ds.normalized);
			float au2  = Mathf.Abs(au);

			// set some actions (apply as "auto" since agile status was not set)
			if(au2 > 0f)
			{
				actions.turnAuto += au * turn.limit.y * 1f;
				turn.agile   |= I;
			}

			// one-finger-drive: take length as a wanted speed of driving
			if(Game.Controls.fingersUsed == 1)
			{
				// explained drawn range values in percent of screen-height umped to gui-height umped to 100% value 
				float dl = ds.magnitude;	                // full length
				float rr = Screen.height * 0.24f;	// range to temporarily show GUI-motion-value
				float ra = dl / rr;                         // (~)full back (1.0), completely inside (0.0)"
				// small dead zone when staying close to start point (where the destance indicator itself is)
				float pc;
				if(Mathf.Abs(ra - 1f) >= 0.05f)
				{
					// inside portion from center starts full at 75% of radius
					// outside portion goes full at 50% of radius away from center
					if(ra < 1f) 
					{
						pc = Mathf.Clamp01((1f - ra) * 2.4f);
						ap.speedAim = fore.limit.y * pc;
					}
					else
					{
						pc = Mathf.Clamp01((ra - 1f) * 2.4f);
						ap.speedAim = fore.limit.x * pc;
					}
				}
			}
		}
	}

	/// called from fixedUpdate
	public void synchronizeForeSpeeds(AutoPointer ap, GuiSpeedometer sm)
	{
		const bool I = true;
	
		// test if setting speed via pointer is requested
		bool calcPtr = ap.speedAim != float.PositiveInfinity;
		bool calcSpm = sm.speedAim != float.PositiveInfinity;
		// only if one-finger-driving is acticated:
		if(Game.Controls.fingersUsed == 1) 
		{
			// reject extern request if intern has been wanted
			if(calcPtr)
			{
				fore.speedAim = ap.speedAim;
				fore.agile   |= I;
				sm.speedAim   = fore.speedAim * 10f;
			}
			// accept extern request if no intern has been wanted
			if(!calcPtr & calcSpm)
			{
				fore.speedAim = sm.speedAim / 10f;
				fore.agile   |= I;
			}
		}

		// two-finger-drive: accept one request if finger for torch disabled
		if(Game.Controls.fingersUsed == 2) if(calcSpm)
		{
			fore.speedAim = sm.speedAim / 10f;
			fore.agile   |= I;
		}

		// update speedometer at ever time (not in danger of oscillations)
		sm.speedAc = fore.speed * 10f;
	}

	/// called once by the manager when time to update the banner
	public void updateBanner(Camera mcam)
	{
	}

	/// called once by dampMotion. 
	private float accelerate(float speed, float spmax, float delta)
	{
		// timewarp compensation
		float d1 = delta * Time.deltaTime * 60f;
		// player wants to change the current speed-sign (forward backward or same direction on wheels)
		bool revert = Mathf.Sign(speed) != Mathf.Sign(spmax);
		// let the gui-accelerator get reset a little (turning into sign direction could never work again otherwise)
		float spp = (spmax - speed) / spmax;
		float sp1 = revert ? spp : Mathf.Clamp(spp, 0f, 0.4f);
		// calculate value to return
		float r = spmax * d1 * sp1;
		return r;
	}
		
	/// called once when moveGameObject is called from fixedUpdate !
	public void executeActions()
	{
		const bool I = true;

		// is at least any of the wheel contact bits set ?
		bool carOnGround = contacts.wheel.x + contacts.wheel.y > 0f;
		// forward/backward 
		if(carOnGround)
		{
			if(actions.keyUp.down)
			{
				fore.speed += accelerate(fore.speed, fore.limit.y * 1.01f, 0.04f);
				fore.agile |= I;
			}
			if(actions.keyDn.down)
			{
				fore.speed += accelerate(fore.speed, fore.limit.x * 1.01f, 0.05f);
				fore.agile |= I;
			}
		}

		// left/right
		if(actions.keyLt.down)
		{
			turn.speed += accelerate(turn.speed, turn.limit.x * 1.05f, 0.07f);
			turn.agile |= I;
		}
		if (actions.keyRt.down)
		{
			turn.speed += accelerate(turn.speed, turn.limit.y * 1.05f, 0.07f);
			turn.agile |= I;
		}

		// cruise automatically ?
		if(actions.keyA.down) 
			autoCruise = ! autoCruise;

		// the car's headlights are controlled seperately below following ...
		if (actions.keyL.down) 
			headLights = ! headLights;

		// rescue from tunested world (doesn't work well on wheels)
		if(actions.keyR.down) 
			rescueMe();

		// fore motion updates from touch-screen data not overwritten by other sources
		addTouchForeSpeed();

		// fore slows down automatically if agile wasn't set during this frame
		dampMotion(fore, 1.0f, 0.25f, 0.020f, 0.05f, 0.01f);

		// turn also ..., but different speed control
		dampMotion(turn, 1.0f, 0.40f, 0.060f, 0.05f, 0.03f);

		// bumps against a wall, might affect state but not have visible motion
		if (contacts.bumper.x > 0f & fore.speed > 0f) fore.speed *= 0.75f;
		if (contacts.bumper.y > 0f & fore.speed < 0f) fore.speed *= 0.75f;
	}

	/// called once by ExecuteActions 
	private void addTouchForeSpeed()
	{
		// immediately and physically control motion changes
		if(fore.speedAim != float.PositiveInfinity)
		{
			float warp = Time.deltaTime * 60f;
			bool inv = Mathf.Sign(fore.speed) != Mathf.Sign(fore.speedAim);
			float fac = inv ? 0.15f : 0.06f;
			fore.speed = Mathf.MoveTowards(fore.speed, fore.speedAim, fac * warp);
		}
	}
	
	/// called once by ExecuteActions after accelerations have had a chance to affect the motion-speed-values
	private void dampMotion(AutoMotion motion, float f0, float p1, float f1, float p2, float f2) 
	{
		// warp compensation
		float warp = Time.deltaTime * 60f;		
		// accelerating in either direction ?
		float speed = motion.speed;
		float spmag = Mathf.Abs(motion.speed);
		// current limits
		float min = motion.limit.x;
		float max = motion.limit.y;
		// apply on different values of deacceleration / kinetic friction
		if (motion.agile) speed *= f0;	 		// // no damping		(*1)			
		else if (spmag > max * p1) speed *= 1f - f1 * warp; // % damping	(*0)
		else if (spmag > max * p2) speed -= Mathf.Sign(speed) * max * f2 * warp; // const damping (*0)
		else speed = 0f;	// full braking	(*0)
		motion.speed = Mathf.Clamp(speed, min, max);
	}
	
	/// gets called once by the manager when checks for controls kicked the car into motion
	public void moveGameObject()
	{
		// update gameobjects
		float delta = Time.deltaTime;
		gob.transform.position += gob.transform.forward * fore.speed * delta;
		gob.transform.Rotate(0f, (turn.speed + actions.turnAuto) * delta, 0f);
		animateWheels();
		// for wheel roll next frame
		position0 = gob.transform.position;
	}

	/// called once by moveGameObject to animate wheel turn and roll
	public void animateWheels()
	{
		// calc roll
		Vector3 delta = gob.transform.position - position0;
		Vector3 proj = Vector3.Project(delta, gob.transform.forward);
		float dot = Vector3.Dot(proj, gob.transform.forward);
		float roll = dot * 240f;
		float turn = this.turn.speed / this.turn.limit.y * 30f;
		// do for all rolling parts
		for(int i = 0; i < wheels.roll.Length; i++)	
		wheels.roll[i].transform.Rotate(0f, roll, 0f);
		// do for all turning parts
		for(int i = 0; i < wheels.turn.Length; i++)
		{
			Vector3 angle = wheels.turn[i].transform.localEulerAngles;
			angle.y = turn;
			wheels.turn[i].transform.localEulerAngles = angle;
		}
	}

	/// called after moveGameObject
	public void updateZielStrasse()
	{
		// fills up ziel.strassen will a new aheadmost section to look at
		findStrassenAhead();

		GameObject strasse;
		// default is straight ahead
		GameObject best = ziel.strasse;

		// left
		strasse = ziel.strassen[0];
		if(direction.favored < 0 & strasse != null) best = strasse;
		
		//straight
		strasse = ziel.strassen[1];
		if(direction.favored == 0 & strasse != null) best = strasse;
		
		//right
		strasse = ziel.strassen[2];
		if(direction.favored > 0 & strasse != null) best = strasse;
			
		if((ziel.update | best != ziel.strasse) && best != null)
		{
			// calculate displacement from center
			float dot = Vector3.Dot(gob.transform.forward, best.transform.forward);
			float invert = Mathf.Sign(dot);
			
			// move center target to road
			ziel.marke.transform.position = best.transform.position + best.transform.right * 0.45f * invert + Vector3.up * 0.1f;
			ziel.marke.transform.rotation = best.transform.rotation;
			// turn the target around when driving against the road direction
			if(invert < 0f)
			{
				ziel.marke.transform.Rotate(0f, 180f, 0f);
			}
			
			// memorize current states
			ziel.update    = false;
			ziel.strasse   = best;
		}
	}
	
	private void findStrassenAhead()
	{
		// shift a little forward to prevent maintaining strassen&feld stuff
		Transform t = gob.transform;
		Vector3   forward = t.position + t.forward * 5f;

		// candidate feld for getting strassen from
		KartenFeld kaFeld2  = karte.findeFeldAt(forward);
		if(kaFeld2 != null)
		{
			// compute left/center/right along computed direction
			Vector3 left  = forward - t.right * 1.25f;
			Vector3 mid   = forward;
			Vector3 right = forward + t.right * 1.25f;
			// let three hops check the distance to corners
			Vector3   drg = Vector3.zero;
			Vector3   drz = new Vector3(1000f, 1000f, 1000f);

			// clear starys ahead on the three poings
			ziel.strassen[0] = null;
			ziel.strassen[2] = null;
			
			// iterate through neighboring starys when available	
			for(int i = 0; i < kaFeld2.strassen.Count; i++)
			{
				GameObject cand = kaFeld2.strassen[i] as GameObject;
				drg.x = Vector3.Distance(left, cand.transform.position);
				drg.y = Vector3.Distance(mid, cand.transform.position);
				drg.z = Vector3.Distance(right, cand.transform.position);
				if(drg.x < drz.x) { drz.x = drg.x; ziel.strassen[0] = cand; }
				if(drg.y < drz.y) { drz.y = drg.y; ziel.strassen[1] = cand; }
				if(drg.z < drz.z) { drz.z = drg.z; ziel.strassen[2] = cand; }
			}
		}
	}

	/// called from UpdateActions if auto returns to the map when reset is hit
	private void rescueMe()
	{
		RaycastHit rch;
		Transform t = gob.transform;
		
		// from top down
		Ray ray = new Ray(new Vector3(t.position.x, 500f, t.position.z), Vector3.down);
		bool map_hit = Physics.Raycast(ray, out rch, 1000f);
		
		// if anything is hit
		if(map_hit)
		{
			// flatten to horizontal
			Vector3 ahead = new Vector3(t.forward.x, 0f, t.forward.z).normalized;
			gob.transform.LookAt(t.position + ahead);
			gob.transform.position = rch.point;
		}
	}
}
	
// --- Positions --- //
[System.Serializable]
public class AutoZiel
{	
	public GameObject		marke;
	public GameObject		strasse;
	public GameObject[] 	strassen = new GameObject[3]{ null, null, null } ;
	public bool				update = true;
}

[System.Serializable]
public class AutoZielDrift
{
	public float time;
	public float now;
	public float sum;
	public float count;
	public float avg0;
	public float avg1;
}

[System.Serializable]
public class AutoContacts
{
	public Vector2    	wheel;
	public Vector2    	bumper;
}

[System.Serializable]
public class AutoCenterMass
{
	public Vector3      shift;
	public Vector3      scale;
	public string       myOld;
	public string       myNew;
}

[System.Serializable]
public class AutoWheelObjects
{
	public GameObject[] turn;
	public GameObject[] roll;
}

// --- State --- //
[System.Serializable]
public class AutoMotion
{
	public float speed;              //  m/sec.              ( object-read-only speed value used to setup rigidbody )
	public Vector2 limit;			 //  m/sec.              ( x is min val [ == reverse or minSpeed ] ; y is max val )
	public bool agile;               //  dampMotion, speed   ( just pass skip dampMotion, e.g. called by agile actions            )
	public float speedAim;           //  dampMotion, speed   ( motion speed this object should reach, really real speed used for user interface )

}                                    

[System.Serializable]
public class AutoPositions
{
	public Vector2		wheel;
	public Vector2		bumper;
}

[System.Serializable]
public class AutoDirection
{
	public bool canChange;
	[HideInInspector]
	public int  favored;
	public string favoredInfo;
}

[System.Serializable]
public class AutoDriving
{
	[HideInInspector]
	public int    quality = 0;		// 0,1,2,3
	public string qualityInfo = string.Empty;
	public float  calmSince;
	public Vector2 curving;
}

// --- Shadow Features --- //
[System.Serializable]
public class AutoShadows
{
	public AutoShadow s1 = new AutoShadow();
	public AutoShadow s2 = new AutoShadow();
}

[System.Serializable]
public class AutoShadow
{
	public GameObject		    gob;
	[HideInInspector]
	public SpriteRenderer       render;	
	public bool				    enabled;
	public Vector3			    pos;
	public bool				    grndHit;
	public Vector3			    grndPoint;
	public Vector3			    grndNormal;
	
	// called from AutoController after the car is created
	public void initSprite(GameObject gobject, bool use)
	{
		// remember the shadow object
		this.gob    = gobject;
		// take the desired visibility
		if(gob != null)
		{
			render  = gob.GetComponent<SpriteRenderer>();
			render.enabled = use;
			enabled = use;
		}
	}
	
	// called from AutoController 
	public void updateSprite(GameObject autoGob)
	{
		// set shadows visible whwn wished and valid
		render.enabled = enabled & grndHit;
		// update position and orientation in three dimensions
		if(render.enabled)
		{
			gob.transform.position = grndPoint + grndNormal * 0.01f;
			gob.transform.rotation = Quaternion.LookRotation(grndNormal, autoGob.transform.forward);
		}
	}
}

// --- Banner Features --- //
[System.Serializable]
public class AutoBanner
{
	public bool              valid; // with appropriate lines
	public bool              enabled; // no banner when disabled
	public int               type;
	public float             interval;
	public float             timestamp;
	[HideInInspector]
	public AutoController		ac;
	[HideInInspector]
	public ThreeLiners			threels;
	[HideInInspector]
	public AutoBannerRow		r1 = new AutoBannerRow();	
	[HideInInspector]
	public AutoBannerRow		r2 = new AutoBannerRow();	
	[HideInInspector]
	public AutoBannerRow		r3 = new AutoBannerRow();	
	
	public void initialize(AutoController ac)
	{
		// transfer
		this.ac = ac;
		// components
		loadRows();
		// variable
		customize();
	}

	public void handout(ThreeLiners threels)
	{
		this.threels = threels;
	}
	
	// called by manager when time
	public void updateText()
	{
		if(enabled == false) return;
		switch(type)
		{
			case AutoBannerType.ThreeLiner: // - laser
				if((Time.time - timestamp) >= interval)
				{
					timestamp = Time.time;
					ThreeLiner nr = threels.getItem(1);
					setThreeLiner(nr.row1, nr.row2, nr.row3);
				}
				break;
		}
	}

	void setThreeLiner(string t1, string t2, string t3)
	{
		r1.tmesh.text = t1;
		r2.tmesh.text = t2;
		r3.tmesh.text = t3;
	}

	void loadRows()
	{
		// try success of loading, initialized true
		bool ok = true;
		// structures to load
		r1.loadComponents(ac.gob, "Komplex/Banner/Row1", ref ok);
		r2.loadComponents(ac.gob, "Komplex/Banner/Row2", ref ok);
		r3.loadComponents(ac.gob, "Komplex/Banner/Row3", ref ok);
		if(!ok) Debug.Log("WARNING: " + ac.gob.name + " banner-structure is not as expected !");
		valid = ok;
	}

	void customize()
	{
		if(valid == false | enabled == false) return;
		if(ac.gob.name == "LasterGruen")
		{
			type      = AutoBannerType.ThreeLiner;
			interval  = 5f;
			timestamp = Time.time;
		}
	}
}

[System.Serializable]
public class AutoBannerRow
{
	public GameObject row;
	public MeshRenderer render;
	public TextMesh tmesh;

	public void loadComponents(GameObject autoGob, string pathname, ref bool ok)
	{
		Transform childT = autoGob.transform.FindChild(pathname);
		if(childT != null)
		{
			row    = childT.gameObject;
			render = row.GetComponent<MeshRenderer>();
			tmesh  = row.GetComponent<TextMesh>();
		}
		ok = ok & childT != null & render != null & tmesh != null;
	}
}

// - supplemental and so independent structures in apploication context - //
public class AutoActionItem
{
	public bool    down;
	public bool    hold;
	public Vector3 spos;
}
