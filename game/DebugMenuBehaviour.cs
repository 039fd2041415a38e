/*
 * Hosts a Windowizer built from an object and a header. It draws the window on every GUI pass
 * until the window reports dead. Then it runs the optional close callback and removes this
 * component.
 */
using UnityEngine;
using System;

public class DebugMenuBehaviour : MonoBehaviour {

    private Windowizer window;
    private Action onClose;

    public void Init(object o, string header, Action onClose = null) {
        this.window = new Windowizer(o, header, true);
        this.onClose = onClose;
    }

	// Use this for initialization
	void Start ()
	{
		
	}
	
	private void OnGUI() {
        if (window != null) {
            window.OnGUI();
            if (window.IsDead) {
                if (onClose != null) {
                    onClose();
                }
                Destroy(this);
                window = null;
            }
        }
    }
}
