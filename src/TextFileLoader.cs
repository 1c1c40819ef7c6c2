/*
 * Reads demo.txt from the application's data folder in a coroutine. It waits for the WWW request
 * to finish before copying its text into result and output_text.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class TextFileLoader : MonoBehaviour {

    public WWW www;

    public string result;

    public Text output_text;

	// Use this for initialization
	IEnumerator Start () {
	
        Debug.Log("Data path: " + Application.dataPath);
        www = new WWW("file://" + Application.dataPath + "/demo.txt");

        Debug.Log(www.url);

        yield return www;

        result = www.text;
		Debug.Log("Result: " + result);

        output_text.text = result;
	}


}
