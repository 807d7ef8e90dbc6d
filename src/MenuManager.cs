/*
 * Toggles a quit menu over the game UI. Opening it remembers whether the object UI or the code
 * panel was showing, then hides the other panels behind a backdrop. Closing it restores the
 * remembered panel along with the AR info and player UI.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public GameObject ObjectUI, QuitMenu, ARInfos, CodePanel, PlayerUI, Panel;
    /// <summary>
    /// Holds the panel to restore on close, or null when neither was showing; it is set only when
    /// the quit menu opens.
    /// </summary>
    private GameObject CurrentActiveMenu;


    // Start is called before the first frame update
    void Start()
    {
        CurrentActiveMenu = null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void toggleQuitMenu()
    {
        if (!QuitMenu.active)
        {
            // If both ObjectUI and CodePanel are showing, ObjectUI wins and only it is restored
            // later.
            if (ObjectUI.active)
            {
                CurrentActiveMenu = ObjectUI;
            }
            
            else if(CodePanel.active)
            {
                CurrentActiveMenu = CodePanel;
            }
            else
            {
                CurrentActiveMenu = null;
            }
            
            QuitMenu.SetActive(true);
            Panel.SetActive(true);

            ObjectUI.SetActive(false);
            ARInfos.SetActive(false);
            CodePanel.SetActive(false);
            PlayerUI.SetActive(false);
        } else
        {
            QuitMenu.SetActive(false);
            Panel.SetActive(false);
            if(CurrentActiveMenu != null)
            {
                CurrentActiveMenu.SetActive(true);
            }
            
            // These two are re-shown on close whatever their state was before opening.
            ARInfos.SetActive(true);
            PlayerUI.SetActive(true);
        }
    }
}
