using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Map-screen state machine. A single instance persists across scene loads.
/// </summary>
public class MainLoop : MonoBehaviour {

    Wizard hero;
    StoryBook book;
    Globals globals;
    SoundEffectsHolder sfx;

    public enum GAME_STATE { TURN_START, OPENING_SCENE, PLAYER_CHOICE, SUBSCREEN, TURN_END };
    public GAME_STATE game_state;

    public GameObject ui;
    public GameObject end_of_turn_ui;
    public Text timer;
    public Text wizard_stats;

    public int year = 1;
    public int month = 1;

    public bool sound_on = true;

    //status flags for the main loop, in order to move between game states
    bool game_state_changed = true;
    bool ui_dirty = true;




    /// <summary>
    /// The static flag survives scene reloads, so a copy in a revisited scene destroys itself and
    /// the first instance stays.
    /// </summary>
    static bool this_object_created = false;
    void Start() {
        
        //delete this object when we revisit the scene
        //that the bootstrap object lives in
        if (this_object_created) {
            Destroy(this.gameObject);
        }
        else {
            this_object_created = true;
            //make this object persist
            DontDestroyOnLoad(this.gameObject);

            //find user interface panel
            ui = GameObject.Find("Map Cycle UI");
            end_of_turn_ui = GameObject.Find("End Of Turn UI");
            // Hidden until the TURN_END state shows it.
            end_of_turn_ui.SetActive(false);

            //find and record these game states for convenience

            hero = GameObject.FindGameObjectWithTag("Player").GetComponent<Wizard>();
            book = GameObject.Find("Story Book").GetComponent<StoryBook>();
            globals = GameObject.Find("Story Book").GetComponent<Globals>();
        }

    }

    /// <summary>
    /// Only scene build index 1 is treated as the map screen. Returns early when no UI panel is
    /// set.
    /// </summary>
    void OnLevelWasLoaded(int which) {
        ui_dirty = true;
        if (which == 1) {
            if (ui == null) {
                return;
            }
            Debug.Log(this.name + "[MainLoop] Returned to map screen.");

            //what should we do on returning?
            if (game_state == GAME_STATE.OPENING_SCENE) {
                SetState(GAME_STATE.PLAYER_CHOICE);
            }
            else if (game_state == GAME_STATE.SUBSCREEN) {
                SetState(GAME_STATE.TURN_END);
            }

            ui.SetActive(true);

        }
    }

    void SetState(GAME_STATE to) {
        game_state = to;
        game_state_changed = true;
    }

    void Update() {
        
        // Text is refreshed only when dirty, which is set on level load and by AdvanceTime.
        if(ui_dirty){
            UpdateUI();
        }

        //emergency restart hotkey - x
        if (Input.GetKeyDown(KeyCode.X)) {
            ui.SetActive(false);
            Application.LoadLevel("XML Test");
        }


        
        // Entry actions run one frame after SetState. TURN_END does nothing on entry, and the
        // per-frame branch shows its UI from the next frame.
        if (game_state_changed) {
            Debug.Log("Game state changed to " + game_state.ToString());

            game_state_changed = false;
            switch (game_state) {

                case GAME_STATE.TURN_START:
                    Debug.Log("Turn Start");

                    end_of_turn_ui.SetActive(false);
                    ui.SetActive(true);

                    StartOfTurn();

                    break;

                case GAME_STATE.OPENING_SCENE:
                    Debug.Log("Opening Scene");
                    //hide the map UI
                    ui.SetActive(false);

                    break;

                case GAME_STATE.PLAYER_CHOICE:
                    Debug.Log("Player Choice");
                    //enable masked-off UI
                    ui.SetActive(true);

                    break;

                case GAME_STATE.SUBSCREEN:
                    Debug.Log("Subscreen");
                    ui.SetActive(false);

                    break;

                case GAME_STATE.TURN_END:
                    Debug.Log("Turn End");
                    //don't do anything on the frame when we enter this state
                    //treat it as a flag
                    //activate button in UI which sets the game state to start of turn

                    break;

            }

        }
        
        else {
            //deal with frame-by-frame updates of these states:

            switch (game_state) {
                case GAME_STATE.TURN_END:
                    end_of_turn_ui.SetActive(true);
                    //if a key or gamepad button is pressed
                    if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Joystick1Button3)) {
                        Debug.Log("Ending the end-of-turn state");
                        SetState(GAME_STATE.TURN_START);
                    }

                    break;
          
            }
        }


    }

    void UpdateUI() {
        ui_dirty = false;
        timer.text = "Year " + year.ToString() + ", Month " + month.ToString();
        wizard_stats.text = "Magic Skill: " + hero.skill.ToString() + "\nWealth: " + hero.wealth.ToString();
    }




    //---utility functions---



    //called on turn start
    void AdvanceTime() {

        //advance year and month counters
        ui_dirty = true;
        month++;
        // Month 12 advances to 13, which wraps to month 1 of the next year.
        if (month == 13) {
            month = 1;
            year++;
        }

    }

    //called on turn start
    //if there's something to play, switch to game state "opening scene"
    //and when it returns, set the game state to player choice

    //if not, set the game state to player choice
    void StartOfTurn() {

        
        // The state is set before loading, so OnLevelWasLoaded on return moves to PLAYER_CHOICE.
        bool found = book.PickSceneFromGlobals();
        if (found) {
            SetState(GAME_STATE.OPENING_SCENE);
            globals.bools["start_of_turn"] = true;
            Application.LoadLevel("Conversation");
        }
        else {
            SetState(GAME_STATE.PLAYER_CHOICE);
        }

    }
    //---data rules for game play---

    //the core data manipulation functions that are triggered by
    //button presses

    //marked "public" so they can be called from UIButtons in the GUI

    public void Work() {

        hero.wealth++;
        AdvanceTime();
        SetState(GAME_STATE.TURN_END);
    }

    public void Study() {

        hero.skill++;
        AdvanceTime();
        SetState(GAME_STATE.TURN_END);
    }

    public void TestBattle() {

        // TURN_END is set before the battle loads, so the return lands on the end-of-turn prompt.
        AdvanceTime();
        SetState(GAME_STATE.TURN_END);

        Application.LoadLevel("Battle");
    }

    //public to work with UI elements
    public void EnterPlace(string place_name) {

        // Unlike the other actions, a place visit does not advance time. SUBSCREEN makes the
        // return end the turn.
        hero.location = place_name;

        SetState(GAME_STATE.SUBSCREEN);

        Application.LoadLevel("Conversation");
    }



}
