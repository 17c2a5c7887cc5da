/*
 * Maps named physics layers to their fixed layer indices, for checks like the ground test, which
 * compares a collider's layer to Ground.
 */
using UnityEngine;

public static class Layers   {
  public static int Skybox=8;
  public static int Gui   =9;
  public static int Deco  =10;
  public static int DecoCloud=11;
  public static int DecoBerge=12;
  public static int Trigger=13;
  public static int Structure=14;
  public static int Ground=15;
  public static int Street=16;
  public static int Car=17;
  public static int Wald=18;
  public static int Bauwerk=19;
  public static int Toy=20;
  }
