/*
 * Loads the Resources text asset named by text_file and shows its raw text in x. It then parses
 * that text as XML and lists each books/book element in y by its id, title and desc. Pressing X
 * loads the Map Cycle level.
 */
using UnityEngine;
using UnityEngine.UI;


using System.Xml;

public class TextLoadingTest : MonoBehaviour {

    public string text_file = "demo";

    private string text_contents;

    public Text x;

    public Text y;

	// Use this for initialization
	void Start() {
        TextAsset t = (TextAsset) Resources.Load(text_file);
		text_contents = t.text;

        x.text = text_contents;
		XmlDocument xmldoc = new XmlDocument();
		xmldoc.XmlResolver = null;
		xmldoc.LoadXml(text_contents);

		string result = "~ Books Parsed From XML: ~\n\n";
		foreach (XmlNode book_node in xmldoc.SelectNodes("books/book")) {
			result += "(" + book_node.Attributes.GetNamedItem("id").Value + ") ";
			result += book_node.SelectSingleNode("title").InnerText + ": ";
			result += book_node.SelectSingleNode("desc").InnerText + "\n\n";
		}
		y.text = result;
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetKeyDown(KeyCode.X)) {
            Application.LoadLevel("Map Cycle");
		}
	}
}
