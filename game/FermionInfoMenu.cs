/*
 * Shows a status panel for one fermion. Init stores the fermion and UI pieces, sets the family
 * icon, places the panel 100 pixels above the fermion's screen position and opens it through
 * SystemUIManager. Update then refreshes the state text and timer visuals every frame while a
 * fermion is set.
 */
using UnityEngine;
using UnityEngine.UI;

public  class FermionInfoMenu : MonoBehaviour {

    public Text titleText;
    public Text contentText;
    public Image rightIcon = null;
    public Image leftIcon = null;
	public Image rightFillTimer = null;

    public PocoFermion fermion { get; set; }

    public void Init(PocoFermion ferm, Text statusText, Image rightFill, Image rightIconImage, Image leftIconImage)
    {
        fermion = ferm;

        contentText = statusText;

		rightFillTimer = rightFill;
		rightIcon = rightIconImage;
		leftIcon = leftIconImage;

		leftIcon.sprite = ferm.FermionDef.familyIcon;

        UnityEngine.Camera cam = Camera.main;
        Vector3 p = cam.WorldToScreenPoint(ferm.Position);

        // The panel is placed only once and Update never moves it, so it does not follow the
        // fermion.
        Vector3 newPos = new Vector3(p.x, (p.y + 100f), 0f);
        transform.position = newPos;

        contentText.text = ferm.CurrentState.UIString;

        SingletonBehaviour<SystemUIManager>.Instance.ShowMenu(gameObject, false, true, true, null, true);
    }

    public void Update()
    {
        if(fermion != null)
        {
            contentText.text = (fermion.CurrentState.UIString);
			UpdateTimer();
        }
    }

	private void UpdateTimer() {

		rightFillTimer.color = new Color(0.49f, 0.752f, 0.4117f);
		rightFillTimer.fillAmount = 0.50f;

		rightIcon.sprite = fermion.fermionDefinitions.activeIcon;

	}
}
