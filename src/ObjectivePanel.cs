/*
 * Builds the mission briefing when a mission button asks for objectives. It clears the step grid
 * and adds one row per step with an icon, a per-vehicle description and a completed or pending
 * mark. The play buttons are enabled only if every step's vehicle has been bought. It then shows
 * the rewards, hides the ToHide objects and opens the panel; StartMission loads the remembered
 * button's scene with its data.
 */
using UnityEngine;

public class ObjectivePanel : MonoBehaviour
{
    public GameObject[] ToHide;
    public GameObject Container;
    public UILabel CoinAmount, CashAmount;
    public UIGrid Grid;
    public GameObject StepPrefab;
    public Sprite[] Images, Completed;
    public UIButton[] PlayButton;
    public GameObject RequiredLabel;
	private MissionButton _button;
    void OnEnable()
    {
        GameEvents.OnShowObjectives += ShowObjectives;
    }

    void OnDisable()
    {
        GameEvents.OnShowObjectives -= ShowObjectives;
    }

    private void ShowObjectives(MissionButton button)
    {
        bool isAvailable = true;
        _button = button;
        // The loop relies on each removal lowering childCount at once; otherwise it would not end.
        while (Grid.transform.childCount > 0)
        {
            NGUITools.Destroy(Grid.transform.GetChild(0).gameObject);
        }
        foreach (var item in _button.Dto.Steps)
        {
            var go = NGUITools.AddChild(Grid.gameObject, StepPrefab);
            var stepUI = go.GetComponent<StepUI>();
            var message = string.Empty;
            if (item.TypeVehicle == MissionType.LOADER)
            {
                message = "Get {0} boxes to the target destination";
            }
            else if (item.TypeVehicle == MissionType.MIXER)
            {
                message = "Pour {0} kgs of sand into the pit";
            }
            else if (item.TypeVehicle == MissionType.STEAMROLLER)
            {
                message = "Make {0} roads";
            }
            else if (item.TypeVehicle == MissionType.EXCAVATOR)
            {
                message = "Dig and pour {0} kgs of dirt into the can";
            }
            else if (item.TypeVehicle == MissionType.CRANE)
            {
                message = "Move {0} boxes to the target destination";
            }
            // Ownership uses the same Vehicle plus enum-name key that BuyItem sets, and a single
            // unbought vehicle disables play for the whole mission.
            if (PlayerPrefs.GetInt("Vehicle" + item.TypeVehicle, 0) == 0)
            {
                isAvailable = false;
            }
            // Converting IsCompleted gives 0 or 1, so Completed holds the pending sprite first and
            // the done sprite second. A type with no case above formats an empty message.
            stepUI.LoadInformation(Images[(int)item.TypeVehicle], string.Format(message, item.Amount), Completed[System.Convert.ToInt32(item.IsCompleted)]);
        }
        if (!isAvailable)
        {
            foreach (UIButton item in PlayButton)
            {
                item.isEnabled = false;
            }
            RequiredLabel.SetActive(true);
        }
        else
        {
            foreach (UIButton item in PlayButton)
            {
                item.isEnabled = true;
            }
            RequiredLabel.SetActive(false);
        }
		CoinAmount.text = _button.Dto.CoinReward.ToString();
		CashAmount.text = _button.Dto.CashReward.ToString();
        Grid.Reposition();
        foreach (var item in ToHide)
        {
            item.SetActive(false);
        }

        Container.SetActive(true);
    }

    public void StartMission()
    {
        GeneralEventSystem.Instance.LoadLevelWithConfig(_button.SceneName, _button.Dto);
    }
}
