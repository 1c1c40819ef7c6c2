/*
 * Holds the parsed story data in one object that survives level loads, and tracks a read position
 * inside it. On the first Awake it parses two XML files from the data folder into the chapters
 * "main" and "global"; any later StoryBook destroys itself. PickSceneToPlay and
 * PickSceneFromGlobals filter scenes by their requirement entries and pass the chosen id to
 * GetScene. GetScene sets current_scene, pages, current_page and last_page. A page-playing
 * component then reads or reassigns current_page, sets jumped_to_end and calls TurnToNextPage to
 * step through the pages.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Xml;

public class StoryBook : MonoBehaviour {

    public XmlDocument x;

    /// <summary>
    /// Keyed by "main" and "global". GetChapter uses the indexer, so any other key throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<string, XmlDocument> chapters;

    public XmlNode current_scene;

    public XmlNode pages;

    public XmlNode current_page;

    public XmlNode last_page;

    /// <summary>
    /// When set, the next TurnToNextPage reports the scene finished even though current_page has
    /// not reached last_page.
    /// </summary>
    public bool jumped_to_end;

    private Wizard hero;

    private Globals globals;

    /// <summary>
    /// Reads a text asset by its Resources path and parses it. With XmlResolver null, no resolver
    /// is used for external DTDs or entities.
    /// </summary>
    private XmlDocument LoadXML(string filename) {
        Debug.Log(filename);

        string s;

        TextAsset stories = (TextAsset)Resources.Load(filename);
        Debug.Log(stories);
        s = stories.text;
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(s);
        return xmldoc;
    }

    /// <summary>
    /// Static, so it is shared by every instance and stays set across level loads. Only the first
    /// StoryBook keeps its chapters and read position.
    /// </summary>
    private static bool this_object_created = false;
     
    private void Awake() {
        if (this_object_created) {
            Destroy(this.gameObject);
            return;
        }
        this_object_created = true;
        DontDestroyOnLoad(this.gameObject);

        globals = this.GetComponent<Globals>();

        chapters = new Dictionary<string, XmlDocument>();

        // The loop polls until the request completes, so Awake returns only after both files are
        // read and parsed.
        WWW www = new WWW("file://" + Application.dataPath + "/scenes.txt");
        while (!www.isDone) {
            Debug.Log("Loading 1/2");
        }
        string s = www.text;
        www.Dispose();
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        xmldoc.LoadXml(s);
        chapters["main"] = xmldoc;

        www = new WWW("file://" + Application.dataPath + "/scenes_global.txt");
        while (!www.isDone) {
            Debug.Log("Loading 2/2");
        }
        s = www.text;
        www.Dispose();
        XmlDocument xmldoc2 = new XmlDocument();
        xmldoc2.XmlResolver = null;
        xmldoc2.LoadXml(s);
        chapters["global"] = xmldoc2;

        // Needs an object tagged Player with a Wizard component in the level. The scene pickers
        // read its location and skill.
        hero = GameObject.FindGameObjectWithTag("Player").GetComponent<Wizard>();
    }

    public XmlDocument GetChapter(string chapter) {
        return chapters[chapter];
    }

	/// <summary>
	/// Selects the scene element whose id attribute equals scene_name and rewinds to its first
	/// page. The id is marked used in globals before the node is dereferenced, and the scene_used
	/// and scene_unused requirements read that mark.
	/// </summary>
	public void GetScene(string scene_name, string chapter="main") {
        XmlDocument x = GetChapter(chapter);

        XmlNode need_scene = x.DocumentElement.SelectSingleNode("scene[@id=\"" + scene_name + "\"]");
        globals.scenes_used[scene_name] = true;

        Debug.Log("Loaded scene ID: " + scene_name);

        current_scene = need_scene;
        pages = current_scene.SelectSingleNode("pages");

        current_page = pages.FirstChild;
        last_page = pages.LastChild;
        jumped_to_end = false;
	}

    /// <summary>
    /// Checks one requirement made of vartype, varname and an optional min child. A vartype not
    /// handled here counts as met.
    /// </summary>
    private bool IsSceneRequirementMet(XmlNode requirement) {
        string vartype = requirement.SelectSingleNode("vartype").InnerText;
        string varname = requirement.SelectSingleNode("varname").InnerText;
        Debug.Log("Vartype and name: " + vartype + ", " + varname);
        switch (vartype) {
        case "scene_used":
            Debug.Log("Scene used: " + globals.scenes_used.ContainsKey(varname));
            if (! globals.scenes_used.ContainsKey(varname)) {
                return false;
            }
            
            if (! globals.scenes_used[varname]) {
                return false;
            }
            break;
        // A scene counts as unused when its id is absent or mapped to false.
        case "scene_unused":
            Debug.Log("Scene used: " + globals.scenes_used.ContainsKey(varname));
            // false entries are corpses
            if (globals.scenes_used.ContainsKey(varname) && globals.scenes_used[varname]) {
                return false;
            }
            break;
        case "bool":
            if (! globals.bools.ContainsKey(varname)) {
                return false;
            }
            if (! globals.bools[varname]) {
                return false;
            }
            break;
        // Only varname "skill" reads a hero value; any other name compares 0 against min. Example:
        // with min 3, skill 2 fails and skill 3 passes. Without a min child the check passes.
        case "stat":
            int my_stat_value = 0;
            switch (varname) {
            case "skill":
                my_stat_value = hero.skill;
                break;
            }
            XmlNode min_requirement = requirement.SelectSingleNode("min");
            if (min_requirement != null) {
                Debug.Log(min_requirement.InnerText);
                int need_min = System.Int32.Parse(min_requirement.InnerText);
                if (my_stat_value < need_min) {
                    return false;
                }
            }
            break;
        }
        return true;
    }

    /// <summary>
    /// Takes the first global scene in document order that has no requirements element, or whose r
    /// children are all met, so earlier scenes win. It returns false and leaves the current scene
    /// unchanged when none qualifies.
    /// </summary>
    public bool PickSceneFromGlobals() {
        Debug.Log("Picking a scene from the global set.");

        XmlNode scene_folder = GetChapter("global").DocumentElement;
        XmlNodeList potential_scenes = scene_folder.SelectNodes("scene");

        XmlNode picked_scene = null;

        foreach (XmlNode scene in potential_scenes) {
            // Get any requirements. Assume that the player meets them.
            string id = scene.Attributes.GetNamedItem("id").Value;
            Debug.Log("Scene name: " + id);

            XmlNode requirements = scene.SelectSingleNode("requirements");
            if (requirements == null) {
                Debug.Log("No requirements. It's eligible to be picked.");
                picked_scene = scene;
                break;
            }

            bool all_met = true;
            Debug.Log("There are requirements. Checking them.");
            foreach (XmlNode requirement in requirements.SelectNodes("r")) {
                if (!IsSceneRequirementMet(requirement)) {
                    all_met = false;
                    break;
                }
            }

            if (all_met) {
                picked_scene = scene;
                break;
            }
        }

        if (picked_scene == null) {
            Debug.Log("No scene selected.");
            return false;
        }

        Debug.Log("Picked a globals scene: " + picked_scene.Attributes.GetNamedItem("id").Value);
        GetScene(picked_scene.Attributes.GetNamedItem("id").Value, "global");
        return true;
    }

	/// <summary>
	/// Collects every main scene whose location child text equals the hero's location and whose
	/// requirements hold, then plays one chosen uniformly at random.
	/// </summary>
	public void PickSceneToPlay() {
        Debug.Log("Picking a scene. Wizard is in location: " + hero.location);

        // Iterate over all nodes with location here.
        XmlNode scene_folder = GetChapter("main").DocumentElement;
        XmlNodeList potential_scenes = scene_folder.SelectNodes("scene[location='" + hero.location + "']");
        List<XmlNode> eligible_scenes = new List<XmlNode>();
        
        foreach (XmlNode scene in potential_scenes) {
            // Get any requirements. Assume that the player meets them.
            string id = scene.Attributes.GetNamedItem("id").Value;
            Debug.Log("Scene name: " + id);

            XmlNode requirements = scene.SelectSingleNode("requirements");
            if (requirements == null) {
                Debug.Log("No requirements. It's eligible to be picked.");
                eligible_scenes.Add(scene);
                continue;
            }

            bool all_met = true;
            Debug.Log("There are requirements. Checking them.");
            foreach (XmlNode requirement in requirements.SelectNodes("r")) {
                if (!IsSceneRequirementMet(requirement)) {
                    all_met = false;
                    break;
                }
            }

            if (all_met) {
                eligible_scenes.Add(scene);
            }
        }

        // Pick a scene at random.
        int total_scenes = eligible_scenes.Count;
        Debug.Log("There are " + total_scenes + " eligible scenes here.");

        // The integer Random.Range excludes its upper bound, so with 3 eligible scenes the index
        // is 0, 1 or 2. At least one scene must be eligible.
        XmlNode need_scene = eligible_scenes[Random.Range(0, total_scenes)];
        Debug.Log("Picked: " + need_scene.Attributes.GetNamedItem("id").Value);
        GetScene(need_scene.Attributes.GetNamedItem("id").Value);
	}

    /// <summary>
    /// Returns true without moving once the scene is over. Otherwise it steps to the next sibling
    /// and returns false, so the caller sees true on the turn after the last page was shown.
    /// </summary>
    public bool TurnToNextPage() {
        if (jumped_to_end || current_page == last_page) {
            return true;
        }

        current_page = current_page.NextSibling;
        return false;
    }

}
