/*
 * Builds a vertical column of buttons from a prefab under this object when it starts. Each
 * MakeNextButton call places its button below the last one in the list, so call order sets the
 * order from top to bottom.
 */
using System.Collections.Generic;
using UnityEngine;

public class devMenu : MonoBehaviour
{
    public GameObject pfTextBox;

    private Vector3 vTopButtonPos = new Vector3(0.18f, 0.125f, 0.5f);

    public Color redBackground = new Color(133/255f, 07/255f, 08/255f);
    public Color blueBackground = new Color(35/255f, 30/255f, 159/255f);

    // list of the buttons so we can track which buttons exist
    private List<GameObject> menuButtons = new List<GameObject>(8);

    void Start()
    {
        // master race button
        MakeNextButton("Race!", redBackground);

        MakeNextButton("Quack Island", redBackground);
        MakeNextButton("Brands Hatched", redBackground);
        MakeNextButton("Castaway Cove", redBackground);

        MakeNextButton("Back", blueBackground);
    }

    void MakeNextButton(string txt, Color bgColour)
    {
        GameObject myButton = (GameObject)Instantiate(pfTextBox);
        myButton.transform.parent = transform;

        // The first button goes at the fixed top position; each later one sits 0.06 lower in local
        // y, so the fifth (Back) lands at 0.125 - 4 * 0.06 = -0.115.
        if (menuButtons.Count < 1)
        {
            myButton.transform.localPosition = vTopButtonPos;
        }
        else
        {
            myButton.transform.localPosition = menuButtons[menuButtons.Count - 1].transform.localPosition - new Vector3(0, 0.06f, 0);
        }

        myButton.transform.rotation = transform.rotation;

        // The prefab needs a ButtonBackground on itself or a child, and a CCText on its root.
        ButtonBackground bckgnd = myButton.GetComponentInChildren<ButtonBackground>();
        bckgnd.bgColour = bgColour;

        CCText ccText = myButton.GetComponent<CCText>();
        ccText.Text = txt;

        myButton.name = string.Format("Button({0})", txt);
        menuButtons.Add(myButton);
    }
}
