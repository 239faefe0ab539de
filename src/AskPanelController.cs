/*
 * Builds a question panel whose option buttons are cloned at run time from the first child of
 * "Buttons". showPanel sets named Text children, stores closeOnClicked, and adds one button per
 * option. Each button is wired to its own event and to clicked, which presses the panel's Close
 * button when closeOnClicked is set. destroyOnClose makes Close destroy the panel as well.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class AskPanelController : MonoBehaviour{

	private Button close;

	private bool closeOnClicked = true;

	public class ButtonProperties{
		public string buttonName;
		public UnityEvent buttonEvent;

		public ButtonProperties(string buttonName, UnityEvent buttonEvent){
			this.buttonName = buttonName;
			this.buttonEvent = buttonEvent;
		}
	};

	void Awake(){
		close = transform.Find("Close").GetComponent<Button>();
	}

	public void showPanel(ButtonProperties[] buttons, bool closeOnClicked = true, string[] changeText = null){
		if(changeText != null){
			// Entries are read as path, text pairs; i steps by two and stops before an unpaired
			// last element.
			for(int i = 0; i < changeText.Length - 1; i+=2){
				var target = transform.Find(changeText[i]);
				if(target != null && target.GetComponent<Text>() != null)
					target.GetComponent<Text>().text = changeText[i + 1];
			}
		}
		this.closeOnClicked = closeOnClicked;
		Transform copy = transform.Find("Buttons").GetChild(0);
		// Destroy is deferred to the end of the frame, so removing children while enumerating
		// copy.parent does not disturb the loop.
		foreach(Transform t in copy.parent){
			if(t != copy)
			Destroy (t.gameObject);
		}
		for(int i = 0; i < buttons.Length; i++){
			Transform clone = Instantiate(copy, copy.parent);

			clone.Find("Name").GetComponent<Text>().text = buttons[i].buttonName;
			if(buttons[i].buttonEvent != null)
				clone.GetComponent<Button>().onClick.AddListener(buttons[i].buttonEvent.Invoke);
			clone.GetComponent<Button>().onClick.AddListener(clicked);
		}
		// The template is removed too, so on a later call child 0 is whichever earlier button is
		// still first.
		Destroy (copy.gameObject);
		gameObject.SetActive(true);
	}

	private void clicked(){
		if(closeOnClicked)
			close.onClick.Invoke();
	}

	public void destroyOnClose(){
		close.onClick.AddListener(destroyPanel);
	}

	private void destroyPanel(){
		Destroy (gameObject);
	}
}
