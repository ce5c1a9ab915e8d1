/*
 * Renames its object to TestBanner and keeps it alive across scene loads. At start it loads a GUI
 * skin and sets up a black, scaled text style for the banner.
 */
using UnityEngine;

public class TestBanner : MonoBehaviour {
	private GUIStyle style;
	private GUISkin my_skin;
	
	public bool banner_on = true;
	public enum TestBannerPosition {TOP, BOTTOM};
	public TestBannerPosition banner_pos = TestBannerPosition.BOTTOM;
	
	void Awake ()
	{
		gameObject.name = "TestBanner";
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		my_skin = Resources.Load("MySkin") as GUISkin;
		style = my_skin.FindStyle("LableTest");
		style.fontSize = GlobalHelper.FONT_SIZE (64);
		style.normal.textColor = Color.black;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI()
	{
	}
}
