using UnityEngine;

/// <summary>
/// Runs the foe's turn. Every max_time_until_i_think_again seconds it tries one untried move, and
/// it ends the round when the dice are spent or time runs out.
/// </summary>
public class BattleAI : MonoBehaviour {

    //attached to battle characters that are controlled by the AI

    BattleCharacter my_character;
    BattleSystem battle_system;

    public float max_thinking_time = 3f; //the longest an AI's turn may last

    float must_end_turn_by_this_time;
    float time_until_i_think_again;
    //how long until AI turn cycle starts again
    float max_time_until_i_think_again = 1f;

    bool my_turn;
    bool done_thinking;
    bool[] moves_tried;

	void Start () {
        my_character = GetComponent<BattleCharacter>();

        battle_system = GameObject.Find("Battle Manager").GetComponent<BattleSystem>();

        // Six slots, one per move; move slot i needs a die showing i + 1.
        moves_tried = new bool[6];
    }
	
	void Update () {
        
        //Update() doesn't do anything if it's not its turn
        if (!my_turn) {
            return;
        }

        
        //only do stuff periodically
        if (time_until_i_think_again > 0f) {
            time_until_i_think_again -= Time.deltaTime;
            return;
        }
        else {
            time_until_i_think_again = max_time_until_i_think_again;
        }


        //don't think for too long
        if (Time.time > must_end_turn_by_this_time) {
            done_thinking = true;
        }
        

        if (done_thinking) {
            // Cleared before EndTurn so Update stops acting, since EndRound resolves the round at
            // once.
            my_turn = false;
            EndTurn();
            return;
        }


        //game logic proper starts here:


        Debug.Log("AI Cycle for "+ name);

        //check if all dice are spent
        if (my_character.number_of_dice_spent == my_character.number_of_dice_spendable) {
            done_thinking = true;
            return;
        }


        //(keep trying to activate moves until one succeeds)
        for (int i = 0; i < 6; i++) {
            Debug.Log("Considering move #"+i.ToString());
            if (!moves_tried[i]) {

                Debug.Log("Move #" + i.ToString() + " hasn't been tried yet.");

                //mark this move as already tried
                moves_tried[i] = true;

                //try using this move
                if (my_character.MoveToggleClick(i + 1)) {
                    Debug.Log("AI is activating this move: "+i.ToString());
                    return;
                }

                Debug.Log("End of looking at move #"+i.ToString());

            }
        }
        
    }

    //called at start of my turn, by BattleSystem
    public void StartTurn() {
        Debug.Log(name + "'s turn.");

        must_end_turn_by_this_time = Time.time + max_thinking_time;
        moves_tried = new bool[6];

        //skip moves that can't be used
        for (int i = 0; i < 6; i++) {

            //mark this move as already used if it's broken or doesn't exist
            if (my_character.move_list[i].broken || my_character.move_list[i].name == string.Empty) {
                moves_tried[i] = true;
            }
            
        }

        time_until_i_think_again = max_time_until_i_think_again;

        done_thinking = false;
        my_turn = true;
    }

    void EndTurn() {
        Debug.Log(name + " ends turn.");
        battle_system.EndRound();
    }

}
