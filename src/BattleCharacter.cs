using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One side of a battle: its dice, moves and round totals. It rebuilds its panels when flagged
/// dirty.
/// </summary>
public class BattleCharacter : MonoBehaviour {

    public int number_of_dice = 3;

    /// <summary>
    /// Only this many dice may be spent per round out of number_of_dice rolled. With 3 rolled and 2
    /// spendable, one die always goes unused.
    /// </summary>
    public int number_of_dice_spendable = 2;
    public int number_of_dice_spent;
    public List<BattleMove> move_list;

    public List<Die> dice;

    public int swords;
    public int shields;

    public Text character_name;
    public Sprite portrait;
    public Image portrait_holder;

    public GameObject panel_dice;
    public GameObject panel_dice_header;
    public GameObject panel_moves;

    public Text sword_shield_counter;

    public Toggle toggle_prototype;
    public Button move_toggle_prototype;

    List<Toggle> toggles;
    List<Button> move_toggles;

    /// <summary>
    /// Dice UI is rebuilt whenever interface_dirty is set. Move buttons are rebuilt only when
    /// move_list_dirty is also set.
    /// </summary>
    bool interface_dirty = true;
    bool move_list_dirty = true;

    bool ai_controlled;

    void Start() {

        toggles = new List<Toggle>();
        move_toggles = new List<Button>();
        dice = new List<Die>();

        character_name.text = this.name;
        portrait_holder.sprite = portrait;

        if (GetComponent<BattleAI>()) {
            ai_controlled = true;
        }
        else {
            ai_controlled = false;
        }

        //init move breakage
        foreach (BattleMove m in move_list) {
            if (m.name == string.Empty) {
                m.broken = true;
            }

        }

        StartRound();
    }

    void DestroyDiceButtons() {

        // Kept in step with the children destroyed below. Unity defers Destroy to the end of the
        // frame.
        toggles.Clear();

        List<GameObject> to_delete = new List<GameObject>();
        foreach (Transform child in panel_dice.transform) {
            to_delete.Add(child.gameObject);
        }

        foreach (GameObject child in to_delete) {
            Destroy(child);
        }

    }

    void DestroyMoveButtons() {

        move_toggles.Clear();

        List<GameObject> to_delete = new List<GameObject>();
        foreach (Transform child in panel_moves.transform) {
            to_delete.Add(child.gameObject);
        }

        foreach (GameObject child in to_delete) {
            Destroy(child);
        }

    }


    //adds UI for a single die, either spent or unspent
    void MakeDieToggle(string label, bool spent = false) {
        Toggle child = (Toggle)Instantiate(toggle_prototype, transform.position,transform.rotation);

        child.name = "Die Toggle: "+ label;
        child.transform.SetParent(panel_dice.transform,false);
        child.GetComponentInChildren<Text>().text = label;

        //mark it spent or not
        child.isOn = spent;
        // Dice toggles only display state and are never clickable.
        child.interactable = false;

        //add to our list
        toggles.Add(child);
    }

    //adds UI for a single move
    void MakeMoveButton(BattleMove m, int number_label,  bool spent = false, bool broken = false) {

        
        Button child = (Button)Instantiate(move_toggle_prototype, transform.position, transform.rotation);
        child.name = "BattleMove Toggle: " + m.name;
        child.transform.SetParent(panel_moves.transform, false);


        Text t = child.GetComponentInChildren<Text>();
        string txt = "-";
        if (m.name == string.Empty) {
        }
        else {
            txt = m.name + ": " + m.description;
        }

        if (broken) {
            txt += " (Broken!)";
            t.color = Color.red;
        }

        //make spent, broken or empty moves unclickable
        //but keep the color change you just made so it still looks broken
        if (spent || broken || m.name == string.Empty) {
            child.interactable = false;
            child.GetComponentInChildren<MoveToggle>().Mark(true);
        }
        else {
            child.interactable = true;
            child.GetComponentInChildren<MoveToggle>().Mark(false);
        }

        //block ai players from usin the button
        if (ai_controlled) {
            child.interactable = false;
            
        }

        t.text = txt;

        
        //make hovering tooltip
        GameObject tooltip = child.transform.GetChild(1).gameObject;
        tooltip.GetComponent<Text>().text = txt;
        

        //allow clicking on button to interact with it
        child.onClick.AddListener(delegate {
            MoveToggleClick(number_label);
        });

        move_toggles.Add(child);
    }

    void UpdateUI() {

        //this makes the list of dice buttons
        DestroyDiceButtons();
        for (int i = 0; i < dice.Count; i++) {
            int which = dice[i].n;
            MakeDieToggle(which.ToString(), dice[i].spent);
        }

        //make the header label
        panel_dice_header.GetComponent<Text>().text = "Dice: " + number_of_dice_spent.ToString() + "/" + number_of_dice_spendable.ToString() + " Spent";


        //this makes the list of move buttons
        if (move_list_dirty) {
            move_list_dirty = false;
            DestroyMoveButtons();
            for (int i = 0; i < move_list.Count; i++) {

                BattleMove m = move_list[i];

                MakeMoveButton(m, i + 1, m.spent, m.broken);

            }
        }

        //this makes our current offense and defense value display
        sword_shield_counter.text = "Swords: " + swords.ToString() + "\nShields: " + shields.ToString();
    }

    void Update() {
        if (interface_dirty) {
            UpdateUI();
            interface_dirty = false;
        }
    }

    //roll dice and clear swords and shields
    public void StartRound() {

        swords = 0;
        shields = 0;

        Roll();

        foreach (BattleMove m in move_list) {
            m.spent = false;
        }

        number_of_dice_spent = 0;

        interface_dirty = true;
        move_list_dirty = true; //refreshes "broken" label text
    }

    //create list of Dice, all unspent
    void Roll() {

        dice.Clear();

        for (int i = 0; i < number_of_dice; i++) {

            // The upper bound is exclusive for ints, so faces are 1 to 6.
            int n = Random.Range(1, 7);

            Die d = new Die(n, false);

            dice.Add(d);
        }

    }

    //searches for and spends a die with this number
    //returns false if no unspent die found
    public bool SpendDieWithThisNumber(int number) {

        // Fails once the spend cap is reached, even if a matching die is still unspent.
        if (number_of_dice_spent == number_of_dice_spendable) {
            return false;
        }

        // Loops number_of_dice, which equals dice.Count after Roll. Only the first matching
        // unspent die is spent.
        for (int i = 0; i < number_of_dice; i++) {

            //if it's the right number and it's not already spent
            if (dice[i].n == number && !dice[i].spent) {

                dice[i].spent = true;
                number_of_dice_spent++;

                interface_dirty = true;

                return true;
            }

        }

        return false;

    }

    //activate a move if move is unspent and a die is unspent
    //
    //mark that die as spent
    //mark that move as spent
    //gain the move's swords and shields
    //make button uninteractible so you can't spend dice you don't have
    public bool MoveToggleClick(int which) {

        //which is a number from 1-6 matching the button's name
        BattleMove m = move_list[which - 1];

        Debug.Log(name + ": Move toggle clicked: "+which.ToString()+"/"+m.name);

        //check for an unspent die with this number
        if (SpendDieWithThisNumber(which)) {

            Debug.Log("Spent a die to activate this move.");

            //add this move's score to ours
            if (m.charge_type == string.Empty) {
                swords += m.swords;
                shields += m.shields;
            }

            //spend this move
            m.spent = true;

            //remove ability to use this move
            move_toggles[which - 1].interactable = false;

            //mark the move's interact cursor as spent
            move_toggles[which-1].GetComponent<MoveToggle>().Mark(true);



            //refresh interface
            interface_dirty = true;

            //successful
            return true;

        }

        Debug.Log("Couldn't spend a die to activate this move.");
        //failed
        return false;
    }

    /// <summary>
    /// Requires at least one unbroken move among the first six. Returns true if any remain after
    /// this break: with 3 intact it returns true, with 1 intact it returns false.
    /// </summary>
    public bool BreakRandomMove() {

        //generate a list of moves hero has left to break
        List<int> damageable_moves = new List<int>();
        for (int i = 0; i < 6; i++) {
            if (move_list[i].broken == false) {
                damageable_moves.Add(i);
            }
        }

        int random_number = Random.Range(0, damageable_moves.Count);

        Debug.Log("# of intact moves: " + damageable_moves.Count);
        Debug.Log("Breaking move:" + damageable_moves[random_number]);

        //damage it
        TakeDamage(damageable_moves[random_number]);


        //notify battlesystem whether this is the last move our hero can take
        //so it can decide whether to end the fight
        return ((damageable_moves.Count - 1) > 0);
    }

    /// <summary>
    /// Edits the current button in place. The next StartRound rebuild regenerates the label from
    /// m.broken, so the appended suffix is not repeated.
    /// </summary>
    public void TakeDamage(int which_move) {

        BattleMove m = move_list[which_move];


        //mark the button red to show it's broken
        m.broken = true;
        Text t = move_toggles[which_move].GetComponentInChildren<Text>();
        t.text += " (Broken!)";
        t.color = Color.red;

        move_toggles[which_move].interactable = false;

    }



}
