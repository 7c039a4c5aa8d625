/*
 * Shows the current mission step's progress as count/target with that step's vehicle icon. When a
 * level loads with a mission config, it skips past steps already marked completed. Each sub-task
 * event raises the count, and reaching a step's target moves to the next step with the count
 * reset.
 */
using UnityEngine;

public class InGameObjective : MonoBehaviour
{
	public UI2DSprite Icon;
	public UILabel Label;
	public Sprite[] Icons;
    private Step[] _steps;
    private int _currentStep;
    private int _currentAmount;


    private void OnEnable()
    {
        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += LoadSteps;
        GameEvents.OnSubTaskCompleted += Subtask;
    }

    private void OnDisable()
    {
        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= LoadSteps;
        GameEvents.OnSubTaskCompleted -= Subtask;
    }

    public void LoadSteps(ISceneDTO dto)
    {
        var dtoConfig = (MissionDTO)dto;
        foreach (Step item in dtoConfig.Steps)
	    {
            if (item.IsCompleted)
            {
                // _currentStep is not reset before this loop, so it counts on from its present
                // value if LoadSteps runs again.
                _currentStep++;
            }
	    }
        _steps = dtoConfig.Steps;
        AssignValues();
    }

    private void AssignValues()
    {
        Label.text = string.Format("{0}/{1}", _currentAmount, _steps[_currentStep].Amount);
        // The MissionType value is the index, so Icons must be ordered to match the enum.
        Icon.sprite2D = Icons[(int)_steps[_currentStep].TypeVehicle];
        Icon.MakePixelPerfect();
        Icon.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    private void Subtask()
    {
        if (_currentAmount < _steps[_currentStep].Amount)
            _currentAmount++;
        if (_currentAmount == _steps[_currentStep].Amount)
        {
            _currentStep++;
            if (_currentStep >= _steps.Length)
            {
                // On the last step the index is pulled back, so the final step stays shown at
                // target/target, such as 5/5, instead of indexing past the array.
                _currentStep--;
            }
            else
            {
                _currentAmount = 0;
            }
        }
        AssignValues();
        
    }



}
