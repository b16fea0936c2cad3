using UnityEngine;

/// <summary>
/// The level clock, shown by the width (localScale.x) of the object "time": it grows while the level
/// is played and the time is up when it reaches fullWidth. Gems shrink it, spikes and current grow it
/// (Gold_Scrip), and Control's refill runs it back to 0.
/// </summary>
public class timeUi : MonoBehaviour {

	public int addTime;//沙漏等级: each level gives 5 more seconds
	public int timeHint;//1 = the warning is shown
	public bool gameBack;//true = the comeback offer is shown
	const float fullWidth = 1;
	const float seconds = 60;
	public GameObject timeWarn;
	private Control control;

	void Start () {
		addTime = int.Parse(ToolXML.ReadXml("shalou"));
		control = GameObject.Find("role").GetComponent<Control>();
	}

	void Update () {
		if(gameBack || Time.timeScale == 0 || control.readyState != 1 || control.findJewel != 3 || control.NewGame){
			return;
		}
		transform.localScale += new Vector3(fullWidth * Time.deltaTime / (seconds + addTime * 5), 0, 0);
		if(timeHint == 0 && transform.localScale.x >= fullWidth * 0.8f){
			timeHint = 1;
			timeWarn.SetActive(true);
		}
		if(transform.localScale.x >= fullWidth){
			gameBack = true;
			Time.timeScale = 0;
			control.point_Back.SetActive(true);
			control.black.SetActive(true);
			control.point_Back.AddComponent<WinStyle>();
		}
	}

	// 钥匙: the newest level counts as passed (the next one opens) without reaching the diamond
	public void PayPass () {
		string[] arr = ToolXML.ReadFreeXml();
		int level = int.Parse(arr[7]);
		if(level == ToolXML.ReadXing(arr[8]).Length){
			ToolXML.UpdateXml("guanka", 1);
			ToolXML.UpdateXing(arr[8], 0, "add", level);
		}
	}
}
