/*
 * Plays the StoryBook's current scene page by page on the story screen. Start builds lowercase
 * portrait and background lookups and finds the hero and the StoryBook and Globals on the "Story
 * Book" object. It then keeps the book's chosen scene when start_of_turn is set, clearing the
 * flag, or asks the book to pick one. Update shows the current page first, then turns pages on
 * Space, left click or auto_advance, and loads "Map Cycle" when TurnToNextPage reports the end.
 * HandleCurrentPage dispatches on each page's function attribute and writes jumps back into the
 * book's current_page.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using System.Xml;

public class StoryTeller : MonoBehaviour {

    // Legacy variables
	public List<StoryLine> scene;
	public List<PortraitInfo> portrait_info;
	private Dictionary<string, Sprite> portraits;


	public List<PortraitInfo> background_info;
	private Dictionary<string, Sprite> backgrounds;

    private StoryBook book;
    
    private XmlNode current_scene;

    private Wizard hero;

    public string scene_to_load;

    private Globals globals;

	public Button button_prototype;

	public GameObject panel_conversation_choice_buttons;

	public Text story_text;

	public Text story_speaker;

	public Image story_speaker_image;

    public Image background;

    public Image character_left;

    public Image character_right;

    /// <summary>
    /// Stays false until Start has a scene on the book, so Update does nothing before then.
    /// </summary>
    private bool ready;

    public bool auto_advance;

	public bool waiting_for_choice;

	/// <summary>
	/// Starts true, so the first ready Update shows the book's current page.
	/// </summary>
	private bool display_needs_updating = true;


	// Use this for initialization
	void Start() {
		portraits = new Dictionary<string, Sprite>();
		foreach (PortraitInfo p in portrait_info) {
			// Keys are lowercased, and so is every name looked up in them.
			portraits[p.name.ToLower()] = p.image;
		}

		backgrounds = new Dictionary<string, Sprite>();
		foreach (PortraitInfo p in background_info) {
			backgrounds[p.name.ToLower()] = p.image;
		}

        hero = GameObject.FindGameObjectWithTag("Player").GetComponent<Wizard>();

        book = GameObject.Find("Story Book").GetComponent<StoryBook>();

        globals = GameObject.Find("Story Book").GetComponent<Globals>();

        // Globals must already hold a start_of_turn entry, or this lookup throws.
        if (globals.bools["start_of_turn"]) {
            globals.bools["start_of_turn"] = false;
        } else {
            book.PickSceneToPlay();
        }

        Debug.Log("Starting scene: " + book.current_scene.Attributes.GetNamedItem("id").Value);

        ready = true;
	}

	/// <summary>
	/// A page without a function attribute is speech. Pages that only change state set
	/// auto_advance, so the next Update turns past them.
	/// </summary>
	public void HandleCurrentPage() {

		display_needs_updating = false;
        string function = string.Empty;
        XmlNode f = book.current_page.Attributes.GetNamedItem("function");
        if (f != null) {
            function = f.Value;
        }
        Debug.Log("Function:" + function);
	
		switch (function) {
            case "":
                DisplaySpeech();
                break;
            case "jump":
                JumpToLabel(book.current_page.Attributes.GetNamedItem("target").Value);
                break;            
            case "choice":
                // text: the text of the button
                // target: the target id for scene
				DestroyChoiceButtons();
				panel_conversation_choice_buttons.SetActive(true);

                // Each choice child supplies the button text and the page id to jump to on click.
                foreach (XmlNode option in book.current_page.SelectNodes("choice")) {
                    string text = option.SelectSingleNode("text").InnerText;
                    string target = option.SelectSingleNode("target").InnerText;

				    MakeButton(text, target);
                }
			    waiting_for_choice = true;
				break;
            case "background":
                string new_background = book.current_page.Attributes.GetNamedItem("background").Value;

				background.gameObject.SetActive(true);
				background.sprite = backgrounds[new_background.ToLower()];
		
				auto_advance = true;
                break;

            case "portrait":
                string new_speaker = book.current_page.Attributes.GetNamedItem("who").Value;
                string where = book.current_page.Attributes.GetNamedItem("where").Value;

                // A where value other than "1" or "2" falls back to the left portrait.
                Image new_portrait = character_left;
                switch (where) {
                case "1":
                    new_portrait = character_left;
                    break;
                case "2":
                    new_portrait = character_right;
                    break;
                }

                if (new_speaker == null) {
                    new_portrait.transform.parent.gameObject.SetActive(false);
                } else {
				    new_portrait.sprite = portraits[new_speaker.ToLower()];
				    new_portrait.transform.parent.gameObject.SetActive(true);
                }
		
				auto_advance = true;
                break;                    

            // Both stat pages add exactly 1, whatever attributes the page has.
            case "raisestat":
                hero.skill += 1;
                auto_advance = true;
                break;

            case "gold":
                hero.wealth += 1;
                auto_advance = true;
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
	}

    /// <summary>
    /// Capitalizes the first letter of each space-separated word except the exact word "the", then
    /// drops the trailing space. Example: "the old wizard" becomes "the Old Wizard".
    /// </summary>
    string ToTitleCase(string s) {
        if (s.Length == 0) {
            return s;
        }

        string[] words = s.Split(' ');
        string result = string.Empty;
        foreach (string word in words) {
            if (word == "the") {
                result += word + " ";
            } else {
                result += word[0].ToString().ToUpper() + word.Substring(1) + " ";
            }
        }
        result = result.Substring(0, result.Length-1);
        return result;
    }

	public void DisplaySpeech() {
Debug.Log(book.current_page.SelectSingleNode("text").InnerXml);
        string speech = book.current_page.SelectSingleNode("text").InnerText;
		story_text.text = speech;
        string speaker = book.current_page.SelectSingleNode("who").InnerText;
		story_speaker.text = ToTitleCase(speaker);

		// The key is the lowercased speaker, and portrait names were lowercased too. So "Old
		// Wizard" matches an entry named "OLD wizard".
		story_speaker_image.sprite = portraits[speaker.ToLower()];
	}

	/// <summary>
	/// The target "end" leaves current_page in place but marks the book finished and sets
	/// auto_advance, so the next Update's TurnToNextPage returns true and the map level loads. Any
	/// other target selects the scene page with that id attribute.
	/// </summary>
	public void JumpToLabel(string target) {
        if (target == "end") {
            book.jumped_to_end = true;
            auto_advance = true;
            return;
        }

		XmlNode jumped = book.pages.SelectSingleNode("page[@id=\"" + target + "\"]");


        book.current_page = jumped;
		display_needs_updating = true;
	}


	public void PlayerClicksAChoice(string target) {
		waiting_for_choice = false;
		panel_conversation_choice_buttons.SetActive(false);
		JumpToLabel(target);
	}

	// Update is called once per frame
	public void Update () {
        if (!ready) {
            return;
        }

		if (!waiting_for_choice) {
            // Advance on space or left mouse button
			if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Mouse0) || auto_advance) {
                Debug.Log("Player turned the page.");

                // True means the scene is over; the page is not moved in that case.
                bool last_page = book.TurnToNextPage();
                
                auto_advance = false;

				// End.
				if (last_page) {
                    Debug.Log("Done");
                    Application.LoadLevel("Map Cycle");
				} else {
					display_needs_updating = true;
				}
			}
		}

        if (display_needs_updating) {
			HandleCurrentPage();
		}
	}

}
