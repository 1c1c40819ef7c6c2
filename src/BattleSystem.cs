using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Round flow: the player ends the turn, the foe AI takes its turn, EndRound shows the results,
/// then after 3 seconds CheckForBattleEnd starts a new round or leaves.
/// </summary>
public class BattleSystem : MonoBehaviour {

    //the user should control only the one attached to main canvas
    public GameObject hero_object;
    public GameObject foe_object;

    BattleCharacter hero;
    BattleCharacter foe;

    BattleAI foe_ai;

    public GameObject b_end_player_turn; //disabled until start of your turn

    public Text t_round_counter; //"~Round XX~"

    int round = 1;

    public GameObject panel_results;

    Text panel_results_text; //just so we can blank it

    float time_to_keep_showing_results;
    float time_to_keep_showing_results_max = 3f;

    void Start() {

        hero = hero_object.GetComponent<BattleCharacter>();

        foe = foe_object.GetComponent<BattleCharacter>();
        foe_ai = foe_object.GetComponent<BattleAI>();

        panel_results_text = panel_results.GetComponentInChildren<Text>();

        panel_results.SetActive(false);


    }

    void Update() {

        if (panel_results.activeSelf) {
            time_to_keep_showing_results -= Time.deltaTime;
            if (time_to_keep_showing_results < 0f) {
                panel_results.SetActive(false);

                // Runs once per results display, because the panel is hidden first and activeSelf
                // fails on later frames.
                CheckForBattleEnd();
            }
        }
    }

    //attached to end player turn button

    //disable end player turn button
    //start the ai cycle
    public void EndPlayerTurn() {
        Debug.Log("EndPlayerTurn");
        b_end_player_turn.SetActive(false);
        foe_ai.StartTurn();
    }

    //called by BattleAI when it's done with its turn.
    public void EndRound() {
        //resolve attacks, check for breakage
        //and show the results

        Debug.Log("Round is ending. Resolving attacks.");

        // 3 swords against 2 shields gives 1. Any positive value breaks exactly one move, whatever
        // its size.
        int hero_attack = hero.swords - foe.shields;
        int foe_attack = foe.swords - hero.shields;

        Debug.Log("Hero attack: " + hero_attack.ToString());
        Debug.Log("Foe attack: " + foe_attack.ToString());

        string results_text = hero.name + ": " + hero.swords.ToString() + " swords, " + hero.shields.ToString() + " shields.\n";
        results_text += foe.name + ": " + foe.swords.ToString() + " swords, " + foe.shields.ToString() + " shields.\n";

        // Both sides can be hurt in the same round. The BreakRandomMove results are ignored here,
        // and CheckForBattleEnd decides the outcome.
        if (hero_attack > 0) {

            foe.BreakRandomMove();

            results_text += foe.name + " is hurt!\n";
        }

        if (foe_attack > 0) {
            hero.BreakRandomMove();

            results_text += hero.name + " is hurt!\n";
        }

        panel_results.SetActive(true);
        panel_results_text.text = results_text;
        time_to_keep_showing_results = time_to_keep_showing_results_max;

    }

    void CheckForBattleEnd() {


        //check to see if a character has run out of unbroken moves
        bool hero_has_moves = false;
        bool foe_has_moves = false;
        foreach (BattleMove m in hero.move_list) {

            if (!m.broken) {
                hero_has_moves = true;
                break;
            }
        }

        foreach (BattleMove m in foe.move_list) {
            if (!m.broken) {
                foe_has_moves = true;
                break;
            }
        }

        //if both have moves, go on to the next round
        if (hero_has_moves && foe_has_moves) {
            StartNextRound();
        }
        else {

            // If both sides run out in the same round, this branch treats it as the foe's defeat.
            if (!foe_has_moves) {
                Debug.Log("Foe was defeated!");
                EndBattle();
            }
            else {
                Debug.Log("Hero was defeated!");
                EndBattle();
            }

        }

    }

    void EndBattle() {
        Debug.Log("[BattleSystem] Returning to map screen.");
        Application.LoadLevel("Map Cycle");

    }

    void StartNextRound() {

        
        b_end_player_turn.SetActive(true);

        // Both sides reroll and reset swords, shields and spent moves. Broken moves carry over.
        hero.StartRound();
        foe.StartRound();

        round++;
        t_round_counter.text = "~Round " + round.ToString() + "~";


    }


}
