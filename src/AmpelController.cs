/*
 * Runs a four-phase lamp cycle from Unity's per-frame Update. Start caches the three lamps and the
 * light source. Update switches phase once the time since the last switch exceeds the stored
 * duration. Each switch recolours the lamps, moves the light and stores the next duration.
 */
using UnityEngine;

public class AmpelController : MonoBehaviour 
{
    public int phase;
    public float anlaufzeit;
    public Vector2 phasendauer;

    private float duration;
    private float timestamp;
    private Light lquelle;
    private AmpelLicht lrot = new AmpelLicht();
    private AmpelLicht lgelb = new AmpelLicht();
    private AmpelLicht lgruen = new AmpelLicht();


    private void Start()
    {
        // Starting at -1 makes the first switch land on phase 0, and that switch waits anlaufzeit
        // because timestamp begins at zero.
        phase = -1;
        duration = anlaufzeit;

        lrot.setup(1, transform.FindChild("Lichter/Rot").gameObject);
        lgelb.setup(2, transform.FindChild("Lichter/Gelb").gameObject);
        lgruen.setup(3, transform.FindChild("Lichter/Gruen").gameObject);

        lquelle = transform.FindChild("Lichter/Quelle").GetComponent<Light>();
    }
    private void Update()
    {
        if((Time.time - timestamp) > duration)
        {
            timestamp = Time.time;
            schaltePhaseNext();
        }
    }
    private void schaltePhaseNext()
    {
        // Phases 0 and 2 last phasendauer.y, and phases 1 and 3 last phasendauer.x.
        phase = (phase + 1) % 4;
        switch(phase)
        {
            case 0:
                schaltePhase(lrot, lrot, phasendauer.y);
                break;
            case 1:
                schaltePhase(lrot, lgelb, phasendauer.x);
                break;
            case 2:
                schaltePhase(lgruen, lgruen, phasendauer.y);
                break;
            case 3:
                schaltePhase(lgelb, lgelb, phasendauer.x);
                break;
        }
    }

    private void schaltePhase(AmpelLicht l1, AmpelLicht l2, float dauer)
    {
        // A lamp is lit when either argument carries its id, so passing the same lamp twice lights
        // only that one.
        lrot.mat.color = (l1.id == 1 | l2.id == 1) ? lrot.c1 : lrot.c0;
        lgelb.mat.color = (l1.id == 2 | l2.id == 2) ? lgelb.c1 : lgelb.c0;
        lgruen.mat.color = (l1.id == 3 | l2.id == 3) ? lgruen.c1 : lgruen.c0;

        // When l1 equals l2, the midpoint is that lamp's own position.
        lquelle.transform.position = (l1.gob.transform.position + l2.gob.transform.position) * 0.5f;
        lquelle.color = Color.Lerp(l1.c1, l2.c1, 0.5f);
        duration = dauer;
    }
}

public class AmpelLicht
{
    public int id;
    public GameObject gob;
    public Material mat;
    public Color c0;
    public Color c1;

    public void setup(int Id, GameObject Gob)
    {
        id = Id;
        gob = Gob;
        mat = gob.GetComponent<MeshRenderer>().material;
        c0 = mat.color;
        // Each colour channel is scaled by 1.8, so a red of 0.5 becomes 0.9, and alpha is kept.
        c1 = new Color(c0.r * 1.8f, c0.g * 1.8f, c0.b * 1.8f, c0.a);
    }
}
