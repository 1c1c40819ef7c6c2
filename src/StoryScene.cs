using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

/// <summary>
/// One script entry. HandleSceneLine also handles the function values raise_skill and choice.
/// </summary>
[System.Serializable]
public class StoryLine {

    // empty is speech
    // jump is request jump to label (act as an exit)
    // label is a target
    public string function = string.Empty;
    // speech: who is speaking | label, jumps: name of destination
    public string who = string.Empty;
    // speech: what is being said | jumps: comma-seperated list where to go
    public string what = string.Empty;

}

[System.Serializable]
public class PortraitInfo {

    public string name;

    public Sprite image;

}

public class StoryScene : MonoBehaviour {
	public List<StoryLine> scene;

	public List<PortraitInfo> portrait_info;

	private Dictionary<string, Sprite> portraits;

    private Wizard hero;

	public Button button_prototype;

	public GameObject panel_map;

	public GameObject panel_story;

	public GameObject panel_conversation_choice_buttons;

	public Text story_text;

	public Text story_speaker;

	public Image story_speaker_image;

    /// <summary>
    /// Makes the next Update step one line forward without input; label and raise_skill lines set
    /// it.
    /// </summary>
    public bool auto_advance;

	public bool waiting_for_choice;

	public int story_line;

	private bool display_needs_updating = true;


	// Use this for initialization
	void Start() {
		portraits = new Dictionary<string, Sprite>();
		foreach (PortraitInfo p in portrait_info) {
			portraits[p.name] = p.image;
		}

        hero = GameObject.FindGameObjectWithTag("Player").GetComponent<Wizard>();

		// Begin.
		Adventure();

	}

	public void Adventure () {
        Debug.Log("Starting adventure");

		story_line = 0;

		// Begin.
		HandleSceneLine();

	}

	/// <summary>
	/// Runs scene[story_line] once. Clearing display_needs_updating first keeps Update from
	/// rerunning it every frame unless a label or jump asks again. An unknown function does nothing
	/// until the player advances.
	/// </summary>
	public void HandleSceneLine() {

		display_needs_updating = false;

		StoryLine current_line = scene[story_line];

        Debug.Log("Loading line #" + story_line + ": " + current_line.function);
	
		switch (current_line.function) {
            case "":
                DisplaySpeech();
                break;
            case "jump":
                JumpToLabel(current_line.who);
                break;
            case "label":
                auto_advance = true;
		        display_needs_updating = true;
                break;
            case "raise_skill":
                auto_advance = true;
                // what must parse as an integer, so "2" adds 2 to skill.
                hero.skill += int.Parse(current_line.what);
                break;
       
            case "choice":
				// Who and What are assumed to have the same number of items.
				string[] whos = current_line.who.Split(','); // The label to go to.
				string[] whats = current_line.what.Split(','); // The text of the button.
	
				DestroyChoiceButtons();
				panel_conversation_choice_buttons.SetActive(true);
			
				// By the code, button i shows whos[i] and jumps to the label named whats[i]. whats
				// needs at least as many items as whos.
				if (whos.Length > 0) {
					for (int i = 0; i < whos.Length; i++) {
						MakeButton(whos[i], whats[i]);
					}
				}
			
				waiting_for_choice = true;
				break;           
		}
	}

	private void DestroyChoiceButtons() {
		List<GameObject> delete_these = new List<GameObject>();
		// Destroy the current choice buttons.
		foreach (Transform child in panel_conversation_choice_buttons.transform) {
			delete_these.Add(child.gameObject);
		}
		foreach (GameObject child in delete_these) {
			Destroy(child);
		}		
	}

	private void MakeButton(string label, string target) {
		Button new_choice_button = (Button) Instantiate(button_prototype, transform.position, transform.rotation);

		new_choice_button.name = "Button: " + label;
		new_choice_button.transform.SetParent (panel_conversation_choice_buttons.transform, false);
		new_choice_button.GetComponentInChildren<Text>().text = label;
		new_choice_button.onClick.AddListener(() => PlayerClicksAChoice(target));
		Debug.Log("Made a new button: " + new_choice_button.name + ", text: " + label);
	}

	public void DisplaySpeech() {
		story_text.text = scene[story_line].what;
		story_speaker.text = scene[story_line].who;

		// Each speaker name needs a portrait_info entry with exactly that name, or the lookup
		// throws.
		story_speaker_image.sprite = portraits[scene[story_line].who];
	}

	/// <summary>
	/// Puts story_line on the label line itself. The next Update handles that label, which sets
	/// auto_advance, and the frame after that steps to the line below it.
	/// </summary>
	public void JumpToLabel(string target) {
		StoryLine jumped = scene.Find(x => x.function == "label" && x.who == target);

        Debug.Log("Found: " + (jumped == null));

		story_line = scene.IndexOf(jumped);
		display_needs_updating = true;
	}


	public void PlayerClicksAChoice(string target) {
        Debug.Log("PlayerClicksAChoice: " + target);
		waiting_for_choice = false;
		panel_conversation_choice_buttons.SetActive(false);
		JumpToLabel(target);
	}

	// Update is called once per frame
	public void Update () {
		// Input is checked before the redraw. A line that set auto_advance in an earlier frame is
		// stepped past here, and HandleSceneLine runs the new line in this same frame.
		if (!waiting_for_choice) {
            // Advance on space or left mouse button
			if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Mouse0) || auto_advance) {
                Debug.Log("Player turned the page.");
                story_line += 1;
                auto_advance = false;

				// End.
				if (story_line == scene.Count) {
                    Debug.Log("Done");
                    Application.LoadLevel("Map Cycle");
				} else {
					display_needs_updating = true;
				}
			}
		}

        if (display_needs_updating) {
            Debug.Log("Updatin'.");
			HandleSceneLine ();
		}
	}

}
