/*
 * Draws the driving HUD and turns mouse or touch input into action flags. Each screen point is
 * raycast through the GUI camera. The tag of the collider it hits decides which key flag is set or
 * which speedometer scale receives the aim. Icon tint and filler visibility come from the same
 * action flags, plus the auto cruise and headlight state of the car. At start, tagged items are
 * shifted sideways to fit the screen's aspect ratio.
 */
using UnityEngine;

public class GuiController : MonoBehaviour {

public  Camera guiCamera;
public  SpriteRenderer arrowLt,arrowRt,arrowUp,arrowDn;
public  SpriteRenderer fillerA,fillerN,fillerL,fillerR,fillerC;
public  TextMesh message;
public  GameObject[] adaptItems;
public  GuiTachometer tachometer=new GuiTachometer();
public  GuiSpeedometer speedometer=new GuiSpeedometer();

//==========================================================================

  void Start () { 
   speedometer.initialize(guiCamera);
   adaptItemsToScreenRatio(); 
   // Hands the message text mesh to the static messager so other code can show text through it.
   GuiMessager.tmesh=message;
   }


 public void clearMotions()
  { speedometer.speedAim=Mathf.Infinity; }


 public void updateDisplay(AutoActions aa,AutoController ac)
   { updateIcons(aa,ac);
     tachometer.updateInGui(ac);
     speedometer.updateInGui();
    }//updateDisplay


 void updateIcons(AutoActions aa,AutoController ac)
   { Color dimm=new Color(1,1,1,0.4f);
     Color brite=new Color(1,1,1,1);
     // An arrow is fully opaque only in the frame its key went down; otherwise it is drawn at 40%
     // alpha.
     arrowLt.color=(aa.keyLt.down)?brite:dimm;
     arrowRt.color=(aa.keyRt.down)?brite:dimm;
     arrowUp.color=(aa.keyUp.down)?brite:dimm;
     arrowDn.color=(aa.keyDn.down)?brite:dimm;
     // The auto and light fillers also stay visible while the car's cruise or headlights are on,
     // not only while the icon is held.
     fillerA.enabled=aa.keyA.hold|ac.autoCruise;
     fillerN.enabled=aa.keyN.hold;
     fillerL.enabled=aa.keyL.hold|ac.headLights;
     fillerR.enabled=aa.keyR.hold;
     fillerC.enabled=aa.keyC.hold;
    }


 public void updateInputs(AutoActions actions)
   { 
     bool touchSupport=Game.Controls.touchSupport;
     if (!(touchSupport))
      {  bool down=Input.GetMouseButtonDown(0);
         bool hold=Input.GetMouseButton(0);
         Vector3 spos=Input.mousePosition;
         addInputsOfOneHand(actions,down,hold,spos);
       }

     if (touchSupport)
      {  int fcount=Mathf.Clamp(Input.touchCount,0,2);
         for(int i=0;i<fcount;i++)
           {  Touch tch=Input.touches[i];
              bool down=(tch.phase==TouchPhase.Began);
              // Ended and canceled touches give neither down nor hold, so a lifted finger adds
              // nothing.
              bool hold=(tch.phase==TouchPhase.Stationary)|(tch.phase==TouchPhase.Moved);
              Vector3 spos= tch.position;
              addInputsOfOneHand(actions,down,hold,spos);
            }
          } //if
    }//updateInputs


 public void addInputsOfOneHand(AutoActions actions,bool down,bool hold,Vector3 spos)
  { bool on=true;
    GuiSpeedometer gsm=speedometer;
    // Flags are only ever ORed to true here, so several hands in one frame add up and none can
    // clear another's flag.
    if (down | hold)  {  
      RaycastHit guihit;
      Ray ray=guiCamera.ScreenPointToRay(spos);
      // The GUI ray is limited to 10 units, and a miss leaves the actions untouched.
      bool hit=Physics.Raycast(ray,out guihit,10);
      if (!hit) return;
      Collider collider=guihit.collider;
      bool IconX  = collider.CompareTag("IconX");   //Esc
      bool IconA  = collider.CompareTag("IconA");   //Auto
      bool IconN  = collider.CompareTag("IconN");   //Neutral
      bool IconL  = collider.CompareTag("IconL");   //HeadLights
      bool IconR  = collider.CompareTag("IconR");   //Rear
      bool IconC  = collider.CompareTag("IconC");   //Cam
      bool IconNav= collider.CompareTag("IconNav"); //NavBar
      bool SpPiv1 = collider.CompareTag("ScalePiv1");
      bool SpPiv2 = collider.CompareTag("ScalePiv2");
      bool SpPiv3 = collider.CompareTag("ScalePiv3");

      if (hit)
       { if (SpPiv1) gsm.setSpeedAim(spos,gsm.pivots[0],gsm.pivots[1],0f,0f,0f); 
         if (SpPiv2) gsm.setSpeedAim(spos,gsm.pivots[2],gsm.pivots[3],50f,90f,10f); 
         if (SpPiv3) gsm.setSpeedAim(spos,gsm.pivots[4],gsm.pivots[5],70f,0f,0f); 
       }

    if ( hit & down)
     { if (IconX) actions.keyEsc.down|=on;
       if (IconA) actions.keyA.down |=on;
       if (IconN) actions.keyN.down |=on;
       if (IconL) actions.keyL.down |=on;
       if (IconR) actions.keyR.down |=on;
       if (IconC) actions.keyC.down |=on;
       // The navigation bar also records where it was touched, for later use by the nav action.
       if (IconNav) {actions.nav.down|=on; actions.nav.spos=spos;}
      }// down 
      
    if ( hit & hold)
     { if (IconA) actions.keyA.hold |=on;
       if (IconN) actions.keyN.hold |=on;
       if (IconL) actions.keyL.hold |=on;
       if (IconR) actions.keyR.hold |=on;
       if (IconC) actions.keyC.hold |=on;
       if (IconNav) {actions.nav.hold|=on; actions.nav.spos=spos;}
     } //hold
   } //hit
 }
 





 void adaptItemsToScreenRatio()
  { int w=Screen.width; int h=Screen.height; 
    float ratio=(float)w/h;
    float hfix=8.9f;
    // At 16:9 the shift is 0; at 4:3, 8.9*(1-0.75) moves items 2.225 toward the centre; at 2:1 it
    // is -1.11, moving them outward.
    float dif=hfix*(1-ratio*9/16);
    for(int i=0;i<adaptItems.Length;i++) 
     {  Vector3 pos=adaptItems[i].transform.localPosition;
        // Mathf.Sign returns 1 for zero, so an item at x=0 is moved left by the shift.
        adaptItems[i].transform.localPosition=new Vector3(pos.x-Mathf.Sign(pos.x)*dif,pos.y,pos.z);
     }
   }
 





    
 

} //class GuiController
