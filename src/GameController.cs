/*
 * Starts the game by filling the shared Game graphics and control settings, then starting the cars
 * controller, and forwards each frame and physics step to it.
 */
using UnityEngine;

public class  GameController:MonoBehaviour {

public  CarsController carsCon;


  //--------------------------------------------------------------

  void Start () {
    setGraphics();
    setControls();
    carsCon.start(); 
   } //Start()


  //--------------------------------------------------------------

  void Update () {carsCon.updateFrame(); }
  void FixedUpdate () { carsCon.updateFixed(); }


  //--------------------------------------------------------------

  void setGraphics()
   { 
     Game.Grafix.fillRate=SystemInfo.graphicsPixelFillrate;
     Game.Grafix.shaderLevel=SystemInfo.graphicsShaderLevel;
     // Shadow sprites are enabled on mobile, in the web player and in the editor.
     Game.Grafix.useShadowSprites=(Application.isMobilePlatform|Application.isWebPlayer|Application.isEditor); 
     Game.Grafix.useGroundDecoration=true;
    }//setGraphics()


  //--------------------------------------------------------------

  void setControls()
    { Game.Controls.touchSupport=Input.touchSupported;
      // Two fingers are allowed with touch, one with the mouse.
      Game.Controls.fingersUsed=Game.Controls.touchSupport?2:1;
     }//setControls
   



} //class GameController
