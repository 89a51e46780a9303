/*
 * Drives a spinning subject planet. SwitchToPlanet shows it with one of three material pairs (0
 * Sci, 1 Math, 2 MiRio) and turns on the per-frame motion, and ShutDown hides it and snaps it
 * home. While active, Update spins the planet and turns its cloud layer the other way. It then
 * eases the planet toward a close-up or back home as GoFront and ComeBack set going, unless a
 * revision flag pins it to a fixed win or lose pose. Revision sets those flags, shows the matching
 * image and turns the animator off or back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class planet : MonoBehaviour
{

    Material[] planets = new Material[3];
    Material[] atmospheres = new Material[3];
    /// <summary>
    /// Index 0 is the planet's own mesh and index 1 the atmosphere child; SwitchToPlanet sets both
    /// from the same index.
    /// </summary>
    Renderer[] renderers = new Renderer[2];

    /// <summary>
    /// Close-up target used while going is set.
    /// </summary>
    Vector3 destiny = new Vector3(0, -763f, -299f);
    Vector3 home;

    [SerializeField]
    Transform cloud;
    /// <summary>
    /// Size the planet eases back to when going is not set.
    /// </summary>
    [SerializeField]
    private Vector3 scale = new Vector3(300f, 300f, 300f);

    //imagens dos revisors
    [SerializeField]
    Image w;
    [SerializeField]
    Image l;

    [SerializeField]
    GalaxyPanel galaxyPanel;

    //Ativado pelo Clothes depois de fazer o setup (http stuff).
    bool active;
    bool going;

    Animator animator;

    bool revisionw;
    bool revisionl;

    void Start()
    {
        animator = GetComponent<Animator>();
        revisionw = revisionl = false;
        // home is the starting position, so ShutDown and ComeBack return the planet here.
        home = transform.position;
        planets[0] = Resources.Load<Material>("planets/Sci");
        planets[1] = Resources.Load<Material>("planets/Math");
        planets[2] = Resources.Load<Material>("planets/MiRio");
        atmospheres[0] = Resources.Load<Material>("planets/atm1");
        atmospheres[1] = Resources.Load<Material>("planets/atm2");
        atmospheres[2] = Resources.Load<Material>("planets/MiRioAtm");

        renderers[0] = GetComponent<MeshRenderer>();
        renderers[1] = transform.Find("placeholder").Find("atm").GetComponent<MeshRenderer>();
        // Hidden until SwitchToPlanet, so nothing shows before a subject is chosen.
        foreach (MeshRenderer rend in renderers)
        {
            rend.enabled = false;
        }
    }

    public void SwitchToPlanet(int i)
    {
        //TROCA DE PLANETA: KIND
        foreach (MeshRenderer rend in renderers)
        {
            rend.enabled = true;
        }
        if (!active)
        {
            active = true;
        }
        renderers[0].material = planets[i];
        renderers[1].material = atmospheres[i];
    }
    //Essa publica é chamada pela esfera do PPG
    public void EndSwipeAnim()
    {
        galaxyPanel.swiping = false;
    }

    //Publica chamada pela animação no fim (pra n ficar retocando dê novo)
    public void FinishAnim(string property)
    {
        // Called from the end of an animation so the bool that started it is cleared and the
        // animation does not play again.
        GetComponent<Animator>().SetBool(property, false);
    }

    public void ShutDown()
    {
        //STOP PLANET
        transform.position = home;
        // going is cleared so the next activation eases toward home.
        going = false;
        foreach (Renderer rend in renderers)
        {
            rend.enabled = false;
        }
        active = false;
    }
    public void GoFront()
    {
        going = true;
    }
    public void ComeBack()
    {
        going = false;
    }
    public void Revision(bool boolean, bool win)
    {
        // Only the flag and image of the chosen outcome are set; with boolean false both are
        // cleared below, so Revision(false, x) always ends with neither pose held.
        if (win)
        {
            revisionw = boolean;
            w.gameObject.SetActive(true);
        }
        else
        {
            revisionl = boolean;
            l.gameObject.SetActive(true);
        }

        if (boolean)
        {
            // The animator stays off while a pose is held and is turned back on when revision
            // ends.
            animator.enabled = false;
        }
        else
        {
            l.gameObject.SetActive(false);
            w.gameObject.SetActive(false);

            revisionl = false;
            revisionw = false;
            animator.enabled = true;
        }
    }

    void Update()
    {
        if(active)
        {
            // The planet turns 30 degrees a second about y; the cloud turns the other way at 1.55
            // × 15 = 23.25 degrees a second.
            transform.Rotate(new Vector3(0f, 1f * Time.deltaTime*30f, 0f));

            Vector3 local = new Vector3(cloud.localRotation.eulerAngles.x, cloud.localRotation.eulerAngles.y, cloud.localRotation.eulerAngles.z);
            local.y -= 1.55f* Time.deltaTime * 15f;
            cloud.localRotation = Quaternion.Euler(local.x, local.y, local.z);
            if (!revisionw && !revisionl)
            {
                if (going)
                {
                    // A Lerp by deltaTime × 2 closes a share of the remaining gap each frame,
                    // about 3.3% at 60 fps, so the motion slows as it nears the target; the return
                    // uses 4 and is twice as fast.
                    transform.position = Vector3.Lerp(transform.position, destiny, Time.deltaTime * 2);
                    transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(2000f, 2000f, 2000f), Time.deltaTime * 2);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, home, Time.deltaTime * 4);
                    transform.localScale = Vector3.Lerp(transform.localScale, scale, Time.deltaTime * 4);
                }
            }
            else
            {
                // revisionl is checked first, so if both flags were set the lose pose wins.
                if (revisionl)
                {
                    print(transform.position);
                    transform.position = new Vector3(0, -300f, -295f);
                    transform.localScale = new Vector3(300f, 300f, 300f);
                }
                else if (revisionw)
                {
                    transform.position = new Vector3(0, -1184f, -295f);
                    transform.localScale = new Vector3(1500f, 1500f, 1500f);
                }
            }
        }
    }
}
