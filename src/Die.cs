/*
 * Holds one die's rolled face and whether it is spent.
 */
using UnityEngine;


public class Die {

    public int n; //number it's showing
    public bool spent;

    //constructor
    public Die(int n, bool spent = false) {
        this.spent = spent;
        this.n = n;
    }
    
}
