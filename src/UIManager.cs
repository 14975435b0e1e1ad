/*
 * Holds scene references for HUD texts, result panels, the pop-up ad and control roots.
 * UIController reads popUpAd, buttons_control and tilt_control from this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public Text position_text;
	public Text lap_text;
	public Text time_text;
	public Text cash_text;
	public Text fail_cash_text;
	public Text complete_level_text;
	public Text fail_level_text;
	public GameObject popUpAd;
	public GameObject wrong_direction;
	public GameObject LevelComplete;
	public GameObject LevelFail;
	public GameObject LevelComplete1;
	public GameObject LevelFail1;
	public GameObject complete_positions;
	public GameObject fail_positions;
	public GameObject game_complete_reward;
	public GameObject buttons_control;
	public GameObject tilt_control;
}
