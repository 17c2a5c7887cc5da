/*
 * Scatters ground decorations around the camera and turns the sky layers. Each frame, when ground
 * decoration is enabled, a helper transform copies the main camera, swings to a slightly random
 * heading and probes the ground some distance ahead with a downward raycast. If the ray first hits
 * the Ground layer, the first inactive object in the pool is placed at the hit point. Pooled
 * objects that fall more than 4 units behind the camera are switched off so they can be reused.
 * The clouds turn slowly about the vertical axis whether or not decoration is on.
 */
using UnityEngine;

public class DecoController : MonoBehaviour {

public GameObject[]  dgobs;
public GameObject dcam;
public Vector3 dposition;
public Quaternion drotation;
public bool dareaFree;
GameObject dparent;
RaycastHit drayhit;

public GameObject wolken;
public GameObject berge;


  void Start () {
   dparent=GameObject.Find("Decorators");
   // dcam is a scratch transform under the "Decorators" object; it is re-aimed every frame and
   // never rendered from, since no Camera component is added.
   dcam=new GameObject(); dcam.name="DecoCamera";  dcam.transform.parent=dparent.transform;
   drayhit=new RaycastHit();
   wolken.SetActive(true);
   berge.SetActive(true);
   }


 public void updateFrame(Camera mainCam)
  { if (Game.Grafix.useGroundDecoration)
    { useTransformOf(mainCam); trySpawnOneDecorator();
      setDecoratorsFree(mainCam); }
    float dt=Time.deltaTime;
    // 0.4 degrees per second, scaled by frame time, so the cloud speed does not depend on frame
    // rate.
    wolken.transform.Rotate(0,0.4f*dt,0);
   }  //updateFrame()


 public void useTransformOf(Camera cam)
  {  
     dcam.transform.position=cam.transform.position;
     dcam.transform.rotation=cam.transform.rotation;
    }




 public void trySpawnOneDecorator()
  {  Transform t=dcam.transform; 

     Vector3 center=new Vector3(t.position.x,t.position.y+10,t.position.z);
     Vector3 flatforward=new Vector3(t.forward.x,0,t.forward.z);

     float ry=Random.Range(-4f,+4f);
     // Squaring while keeping the sign turns the range -4..4 into -16..16 degrees, weighted toward
     // straight ahead: ry=2 gives 4, ry=-3 gives -9.
     float ry2=(ry*ry)*Mathf.Sign(ry);
     // The target lies 10 units above the camera and ten times the flattened forward ahead, so
     // camera pitch changes both the target's distance and the probe's tilt.
     t.LookAt(center+flatforward*10); t.Rotate(0,ry2,0);
     // Fills drayhit as a side effect; spawnDecoratorAt reads that hit, so it must run only after
     // a true result here.
     bool free=isGroundFreeAt(t);
     dareaFree=free;
     if (free)
       { int i=findFreeDecorator();
         if (i>=0) spawnDecoratorAt(i);
       }
  } //trySpawnOneDecorator()


 void spawnDecoratorAt(int i)
   { Vector3 position=drayhit.point;
     // The object takes the rotation of the collider it landed on, then gets a random yaw below.
     Quaternion rotation=drayhit.collider.transform.rotation;
     dgobs[i].transform.position=new Vector3(position.x,position.y-0.05f,position.z);
     dgobs[i].transform.rotation=rotation;
     dgobs[i].SetActive(true);
     dgobs[i].transform.Rotate(0,Random.Range(0f,359f),0);
    } //spawnDecoratorAt()


 public void setDecoratorsFree(Camera cam)
  {  for(int i=0;i<dgobs.Length;i++)
       { GameObject go=dgobs[i];
         if(go.activeSelf)
          { Vector3 ssPos = cam.WorldToViewportPoint(go.transform.position);
            // Viewport z is the distance along the camera's forward axis, so z below -4 means more
            // than 4 units behind the camera.
            bool outside = (ssPos.z<-4);
            if (outside) go.SetActive(false);
          }
       }  
    } //setDecoratorsFree()



 bool isGroundFreeAt(Transform t)
   { float len=Random.Range(24f,29f);
     Vector3 position=t.position+t.forward*len;
     dposition=position;
     bool onGround=isGroundBelow(position);
     return onGround;
    } //isGroundFreeAt()


 bool isGroundBelow(Vector3 pos)
  { Ray ray=new Ray(pos+(Vector3.up)*50, Vector3.down );
    // The ray starts 50 above the probe point and is 100 long, so it finds ground from 50 above to
    // 50 below that point; only the first collider counts.
    bool hit=Physics.Raycast(ray,out drayhit,100);
	 if (hit)
       {  if (drayhit.collider.gameObject.layer==Layers.Ground) 
          {  return true; }
       }
     return false;
   } //isGroundbelow()


 int findFreeDecorator()
  { for(int i=0;i<dgobs.Length;i++)
     {  if (!(dgobs[i].activeSelf)) return i;
     }
    // -1 means every pooled object is active, and that frame's spawn is skipped.
    return -1;
  }

} //class DecoController
