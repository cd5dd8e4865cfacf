// The first scene's tutorial: TutorialHandler with its phase-one panels (hidden until the tutorial shows them) and
// their tap targets, which hand the touch on to the game, as blank placeholders with the game's components.
using UnityEngine;

public static partial class FirstScene
{
    // The phase-one panels in the order of phaseOneHandler.states, named as TutorialHandler, dotTouch and
    // WeaponManager find them, the others after the goState method that shows them.
    static readonly string[] panels =
    {
        "State1", "State1.2", "State2", "State2.1", "State2.2", "State3", "State3.1", "State3.2", "State3.2.2",
        "State3.3", "State3.4", "State3.4.1", "State3.5", "State3.6", "State4", "State4.1", "State4.2", "State4.2.1",
        "State4.3", "State4.3.1", "State4.4", "State4.4.1", "State5", "State5.1", "State5.2", "State5.3", "State5.4",
        "State5.5", "State6", "State6.1", "State6.2", "State6.3", "State6.4", "State6.5", "State6.6", "State6.7",
        "State7", "State7.1", "State8", "State8.1", "State8.2", "State8.3", "State8.4", "State8.5", "State8.6", "StateEnd",
    };

    static void Tutorial(GameManager gm)
    {
        Make("TutorialHandler", typeof(TutorialHandler));
        GameObject tutorial = Make("TutorialHandler/PhaseOneTutorial", typeof(phaseOneHandler));
        phaseOneHandler phaseOne = tutorial.GetComponent<phaseOneHandler>();
        Make("TutorialHandler/PhaseOneTutorial/shahrbanoo").SetActive(false);
        phaseOne.states = new GameObject[panels.Length];
        for (int i = 0; i < panels.Length; i++)
        {
            phaseOne.states[i] = Make("TutorialHandler/PhaseOneTutorial/" + panels[i]);
            phaseOne.states[i].SetActive(false);
        }
        // The panels' tap targets, in front of the town where the main camera shows them: the town hall to drag (over the
        // tutorial castle's town hall), the material bar's wood and the building menu's button (at the bottom of the
        // view, middle and left), and the dummy battle's background, over the whole view, which hands a pull to the sling.
        Target(tutorial, "State2.1/townHall", subMethods.methods.moving_TownHall, new Vector3(20, 20, -1), new Vector2(40, 40));
        Target(tutorial, "State2.2/wood", subMethods.methods.selectWood, new Vector3(140, -80, -1), new Vector2(20, 20)).woodselector =
            Find("materials").transform.Find("wood").gameObject;
        Target(tutorial, "State5.2/build", subMethods.methods.build, new Vector3(-140, -80, -1), new Vector2(20, 20)).build = Find("InterfaceManager");
        Target(tutorial, "State8.3/bg", subMethods.methods.thrower, new Vector3(-344, 90, -1), new Vector2(400, 225));
        Make("TutorialHandler/PhaseOneTutorial/State8.3/pointer holder");
        Make("TutorialHandler/PhaseOneTutorial/State8.3/scale");
    }

    // A panel's tap target, which hands the touch on to the game and the tutorial, with its collider.
    static subMethods Target(GameObject tutorial, string path, subMethods.methods method, Vector3 position, Vector2 size)
    {
        subMethods target = Make("TutorialHandler/PhaseOneTutorial/" + path, typeof(subMethods), typeof(BoxCollider2D)).GetComponent<subMethods>();
        target.selectMethod = method;
        target.phaseOneHnadler = tutorial;
        target.transform.position = position;
        target.GetComponent<BoxCollider2D>().size = size;
        return target;
    }
}
