/*
 * Runs a set of cars, a following camera and a GUI in Unity. CarsController.start finds road
 * objects by the name prefix "StrasseK" and car controllers among the children of the "Autos"
 * object, then sets up each car. Each updateFrame clears AutoActions, refills it from the keyboard
 * and hands it to the GUI before each car updates from it; key commands run after the car loop.
 * updateFixed moves every car and then drives CameraController, which eases the camera toward the
 * car chosen by AutoSelect and retargets once each time the selection changes.
 */
using System.Collections;
using System;
using UnityEngine;



/// <summary>
/// Per-frame input flags: for arrow keys down means held, for letter keys down means pressed this
/// frame and hold means held. mapInputs only ORs flags on, so clear must run before it each frame
/// or flags stay set.
/// </summary>
public class AutoActions
  {
    public float turnAuto;
    public AutoActionItem keyLt = new AutoActionItem();
    public AutoActionItem keyRt = new AutoActionItem();
    public AutoActionItem keyUp = new AutoActionItem();
    public AutoActionItem keyDn = new AutoActionItem();
    public AutoActionItem keyA = new AutoActionItem();
    public AutoActionItem keyL = new AutoActionItem();
    public AutoActionItem keyN = new AutoActionItem();
    public AutoActionItem keyR = new AutoActionItem();
    public AutoActionItem keyC = new AutoActionItem();
    public AutoActionItem keyEsc = new AutoActionItem();
    public AutoActionItem nav = new AutoActionItem();

    public AutoActions()
      {
        clear();
      }

    public void clear()
      {
        // Arrow keys and Esc reset only down because mapInputs never sets their hold.
        keyLt.down = false; keyRt.down = false; keyUp.down = false; keyDn.down = false; keyA.down = false; keyA.hold = false;
        keyL.down = false; keyL.hold = false; keyN.down = false; keyN.hold = false; keyR.down = false; keyR.hold = false;
        keyC.down = false; keyC.hold = false; keyEsc.down = false;
        nav.down = false; nav.spos = UnityEngine.Vector2.zero; nav.hold = false;
        turnAuto = 0;
      }

    public void mapInputs()
      {
        bool on = true;
        // GetKey is true on every frame a key is held, so keypad or arrow directions act as
        // continuous inputs.
        if (UnityEngine.Input.GetKey(KeyCode.Keypad8) | UnityEngine.Input.GetKey(KeyCode.UpArrow)) { keyUp.down |= on; }
        if (UnityEngine.Input.GetKey(KeyCode.Keypad5) | UnityEngine.Input.GetKey(KeyCode.DownArrow)) { keyDn.down |= on; }

        if (UnityEngine.Input.GetKey(KeyCode.Keypad4) | UnityEngine.Input.GetKey(KeyCode.LeftArrow)) { keyLt.down |= on; }
        if (UnityEngine.Input.GetKey(KeyCode.Keypad6) | UnityEngine.Input.GetKey(KeyCode.RightArrow)) { keyRt.down |= on; }

        // GetKeyDown is true only on the press frame; on that frame the GetKey block below also
        // sets hold.
        if (UnityEngine.Input.GetKeyDown(KeyCode.A)) { keyA.down |= on; }
        if (UnityEngine.Input.GetKeyDown(KeyCode.N)) { keyN.down |= on; }
        if (UnityEngine.Input.GetKeyDown(KeyCode.L)) { keyL.down |= on; }
        if (UnityEngine.Input.GetKeyDown(KeyCode.R)) { keyR.down |= on; }
        if (UnityEngine.Input.GetKeyDown(KeyCode.C)) { keyC.down |= on; }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) { keyEsc.down |= on; }

        if (UnityEngine.Input.GetKey(KeyCode.A)) { keyA.hold |= on; }
        if (UnityEngine.Input.GetKey(KeyCode.N)) { keyN.hold |= on; }
        if (UnityEngine.Input.GetKey(KeyCode.L)) { keyL.hold |= on; }
        if (UnityEngine.Input.GetKey(KeyCode.R)) { keyR.hold |= on; }
        if (UnityEngine.Input.GetKey(KeyCode.C)) { keyC.hold |= on; }
      }


  }

public class CameraController : MonoBehaviour
  {
    public Camera mainCamera;
    public Camera skyCamera;
    public Transform trackObject;
    public DecoController decorator;
    float rotSpeed;
    float rotAngle;
    float movSpeed;
    float movRangeMin;
    Vector3 movVel;

    public float moveToSpeed;
    public float rotateToSpeed;

    void Start()
      {
      }

    //-------------
    public void updateFrame()
      {
        followCarSmooth();
        decorator.updateFrame( mainCamera );
      }

    /// <summary>
    /// Retargets the camera and restarts the turn from rest: rotSpeed goes back to 0 and ramps up
    /// again in followCarSmooth.
    /// </summary>
    public void changeTrackObject( Transform t2 )
      {
        Transform t1 = mainCamera.transform;
        trackObject = t2;
        rotSpeed = 0;
        // Initial angle between the camera's view and the new target, used as the divisor in
        // followCarSmooth.
        rotAngle = Vector3.Angle( t1.forward, t2.position - t1.position );
        movSpeed = 0;
        movRangeMin = 2.0f;
      }

    Vector3 getRotateToPoint()
      {
        Vector3 v = trackObject.position + Vector3.up * 0.6f;
        return v;
      }

    Vector3 getMoveToPoint()
      {
        Transform t1 = mainCamera.transform;
        Transform t2 = trackObject;
        // Heights are dropped so the offset dv is horizontal: camera at (5,3,0) and target at
        // (0,0,0) give dv (1,0,0) and point (2,1.2,0).
        Vector3 v1 = new Vector3( t1.position.x, 0, t1.position.z );
        Vector3 v2 = new Vector3( t2.position.x, 0, t2.position.z );
        Vector3 dv = (v1 - v2).normalized;
        Vector3 v = t2.position + Vector3.up * 1.2f + dv * movRangeMin;
        // position over terrain
        v.y = Mathf.Max( v.y, getTerrainHeigth( t1.transform.position ) + 0.5f );
        return v;
      }

    //-------------
    void followCarSmooth()
      {
        Vector3 v1 = mainCamera.transform.position;
        Vector3 vTo1 = getRotateToPoint();

        // camera moves radial to track object, over terrain
        Vector3 v2d = trackObject.transform.position - mainCamera.transform.position;
        Vector3 v2n = v2d.normalized;
        float dist = v2d.magnitude;
        // Positive beyond 2.5 units and negative inside, so the camera settles at 2.5; at distance
        // 4.5 and deltaTime 0.02 it moves 2 * 0.02 * 1.833 ≈ 0.073 units closer.
        float ddist = (dist - 2.5f);
        v1 += v2n * ddist * Time.deltaTime * 1.833f;
        // position over terrain with angle constraints
        float miny = Mathf.Max( trackObject.transform.position.y + 1.0f, getTerrainHeigth( v1 ) + 0.50f );
        // Only lifts the camera, to at least 1 above the target and 0.5 above the ground under its
        // new position.
        v1.y = Mathf.Max( v1.y, miny );

        mainCamera.transform.position = v1;

        // look at track object with rotation angle constraints
        float a = Vector3.Angle( mainCamera.transform.forward, vTo1 - v1 );
        float da = a / rotAngle;  // 1 - max, 0 - min
        // rotSpeed grows by 0.001 per call until it caps at 0.05, about 50 calls after a retarget.
        if (da >= 0.0f) { rotSpeed = Mathf.Clamp( rotSpeed + 0.001f, 0.0f, 0.05f ); }
        Quaternion qTo1 = Quaternion.LookRotation( vTo1 - v1 );
        // Slerp by a fixed fraction per call eases the view ever closer to the target without a
        // fixed finish time.
        mainCamera.transform.rotation = Quaternion.Slerp( mainCamera.transform.rotation, qTo1, rotSpeed );

        // The sky camera copies the view rotation so the background turns with the main view.
        skyCamera.transform.localRotation = mainCamera.transform.localRotation;

        // monitor speeds:
        moveToSpeed = movSpeed;
        rotateToSpeed = rotSpeed;
      }

    //-----------------------
    float getTerrainHeigth( Vector3 pos )
      {
        // Ray normalizes its direction and Raycast here has no distance limit, so the 4.0 does not
        // shorten the probe. Only hits at or above Layers.Structure count as ground; otherwise
        // height 0 is used.
        Ray r2 = new Ray( pos, Vector3.down * 4.0f );
        RaycastHit hit2 = new RaycastHit();
        bool hasHit = Physics.Raycast( r2, out hit2 );
        if (hasHit && hit2.collider.gameObject.layer >= Layers.Structure)
          {
            return hit2.point.y;
          }
        return 0;
      }
  }


public class CarsController : MonoBehaviour
  {
    public Camera mainCamera;
    public Camera guiCamera;
    public CameraController camCon;
    public GuiController guiCon;
    public GameObject zielPrefab;
    public StrassenKarte karte;
    /// <summary>
    /// Holds AutoController components, cast back on each use.
    /// </summary>
    private ArrayList autos = new ArrayList();
    public AutoActions actions = new AutoActions();
    public AutoSelect autoSelect = new AutoSelect();
    public AutoCenterMass centerMass = new AutoCenterMass();
    public AutoPointer pointer = new AutoPointer();
    public GuiFrame frame = new GuiFrame();
    public ThreeLiners threels = new ThreeLiners();

    // Use this for initialization
    public void start()
      {
        threels.createList();
        // Pointer range is 24% of screen height.
        pointer.set( Screen.height * 0.24f, 2.40f );
        ladeVerkehrsObjekte();
        initAutoControllers();
      }

    // Update is called once per frame
    public void updateFrame()
      {
        // Clearing before mapping and passing actions to the GUI before the car loop means every
        // car reads this frame's combined input.
        guiCon.clearMotions();
        actions.clear();
        actions.mapInputs();
        guiCon.updateInputs( actions );

        for (int i = 0; i < autos.Count; i++)
          {
            AutoController ac = autos[i] as AutoController;
            ac.updateStates();
            ac.updateShadowSprites();
            ac.feedActions( autoSelect.id, actions, pointer, mainCamera, guiCamera, guiCon.speedometer );
            ac.executeActions();
            ac.updateZielStrasse();
            ac.banner.updateText();
            autoSelect.updateAutoCon( ac );
            // Selection changes made by executeKeyActions below reach the camera inside the next
            // frame's loop, when the matching car passes here.
            updateCameraTarget( ac );
          }
        executeKeyActions();
        guiCon.updateDisplay( actions, autoSelect.ac );
        updateFpsText();
        GuiMessager.updateText();
      }

    public void updateFixed()
      {
        // Update is called once per fixed frame
        for (int i = 0; i < autos.Count; i++)
          {
            AutoController ac = autos[i] as AutoController;
            // The camera updates after all cars have moved so it follows their new positions.
            ac.moveGameObject();
          }
        // camera follows CarsController!
        camCon.updateFrame();
      }

    //---------------------------
    void updateFpsText()
      {
        // calculate fps
        ++frame.count;
        frame.delta += Time.deltaTime;
        float now = Time.time;
        // Once at least a second has passed, shows the frames counted in that interval and
        // restarts the count.
        if (now - frame.time >= 1.0f)
          {
            frame.time = now;
            frame.fpsValue.text = frame.count.ToString();
            frame.count = 0; frame.delta = 0;
          }
      }

    //---------------------------
    public void executeKeyActions()
      {
        if (actions.keyN.down) { autoSelect.next( 1 ); }
        if (actions.keyEsc.down) { Application.Quit(); }
        if (actions.keyC.down)
          {
            // Cycles fingersUsed 1, 2, 3, 1: for example 3 % 3 + 1 = 1. Value 3 sets no message.
            Game.Controls.fingersUsed = (Game.Controls.fingersUsed % 3) + 1;
            if (Game.Controls.fingersUsed == 1) GuiMessager.setText( 2.0f, "One-Finger control mode selected" );
            if (Game.Controls.fingersUsed == 2) GuiMessager.setText( 2.0f, "Two-Finger control mode selected" );
          }
      }

    public void updateAutoSelect( AutoSelect asel, AutoController ac )
      {
        if (asel.id == ac.id) { asel.ac = ac; }
      }

    //----------------------
    void updateCameraTarget( AutoController ac )
      {
        // Clearing changed here makes the retarget happen only once per selection change.
        if (autoSelect.changed & autoSelect.id == ac.id)
          {
            autoSelect.changed = false;
            camCon.changeTrackObject( ac.gob.transform );
          }
      }

    //-------------
    void ladeVerkehrsObjekte()
      {
        karte.initialize( 12, 24 );
        // FindObjectsOfType returns only active objects, so inactive roads are not mapped.
        GameObject[] gos = GameObject.FindObjectsOfType<GameObject>();
        GameObject autosGameObject = GameObject.Find( "Autos" );
        for (int i = 0; i < gos.Length; i++)
          {
            if (gos[i].name.StartsWith( "StrasseK" ))
              {
                karte.alle.strassen.Add( gos[i] );
              }
          }
        karte.mappeStrassen();

        for (int i = 0; i < autosGameObject.transform.childCount; i++)
          {
            // Each child of "Autos" is taken as a car; a child without AutoController adds null.
            autos.Add( autosGameObject.transform.GetChild( i ).gameObject.GetComponent<AutoController>() );
          }

        Debug.Log( "ladeVerkehrsObjekte() Anzahl: Strassen = " + karte.alle.strassen.Count + ", Autos = " + autos.Count );
      }

    void initAutoControllers()
      {
        for (int i = 0; i < autos.Count; i++)
          {
            AutoController ac = autos[i] as AutoController;

            ac.initShadowSprites( Game.Grafix.useShadowSprites );

            ac.tweakCenterOfMass( centerMass );

            ac.createZiel( zielPrefab, createZielColor( i ) );

            ac.handout( karte, threels );
          }
        autoSelect.setup( autos.Count );
        // Needs at least one car; autos[0] becomes the selected car only if its id equals 1.
        autoSelect.updateAutoCon( autos[0] as AutoController );
      }

    private Color createZielColor( int i )
      {
        float o = Mathf.PI / 2.0f;
        // Phase-shifted sines give each car its own colour, each channel in 0.2 to 1.0; i=0 gives
        // r 0.6, g 1.0, b 0.6.
        float r = Mathf.Sin( i ) * 0.4f + 0.6f;
        float g = Mathf.Sin( i + o ) * 0.4f + 0.6f;
        float b = Mathf.Sin( i + (o * 2) ) * 0.4f + 0.6f;
        return new Color( r, g, b, 0.7f );
      }
  }

//---------------------------------------------

[System.Serializable]
public class AutoSelect
  {
    /// <summary>
    /// Ids of selected (1-based) and previous car; changed tells the camera to retarget.
    /// </summary>
    public int id;
    public int id0;
    public int count;
    public bool changed;
    public AutoController ac;

    public void setup( int autoCount )
      {
        id = 1; id0 = 0;
        count = autoCount;
        // changed starts true so the camera targets the first selected car on the first frame.
        changed = true;
      }

    public void next( int delta )
      {
        id0 = id;
        // With count 3 and delta 1: 1 to 2, 2 to 3, 3 to 1. With one car id stays 1 and changed
        // stays false.
        id = (id % count) + delta;
        changed = (id == id0) ? false : true;
      }

    public void updateAutoCon( AutoController ac )
      {
        if (id == ac.id) { this.ac = ac; }
      }
  }


//--------------------
[System.Serializable]
public class AutoPointerItem
  {
    public GameObject g0;
    public GameObject g1;
    public GameObject g2;
    public Vector3 s0;
    public Vector3 s1;
    public Vector3 s2;
  }

[System.Serializable]
public class AutoPointer
  {
    public bool show;
    public bool down;
    public bool hold;
    public AutoPointerItem joy;
    public AutoPointerItem car;
    public float range;
    public float scale;
    public float speedAim;

    public void set( float range1, float scale1 )
      {
        range = range1;
        scale = scale1;
      }
  }


[System.Serializable]
public class AutosCenterOfMass
  {
    public Vector3 shift;
    public Vector3 scale;
  }


[System.Serializable]
public class GuiFrame
  {
    /// <summary>
    /// Counters for the once-a-second frame rate shown in fpsValue.
    /// </summary>
    public TextMesh fpsValue;
    public int count;
    public float time;
    public float delta;
  }
